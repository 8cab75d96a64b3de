// Stand-in for SemWeb.Query: SPARQL over a Store, parsed and evaluated by dotNetRdf, results written as SPARQL XML.
using System;
using System.IO;
using VDS.RDF;
using VDS.RDF.Parsing;
using VDS.RDF.Query;
using VDS.RDF.Query.Datasets;
using VDS.RDF.Writing;

namespace SemWeb.Query {
    public abstract class Query {
        internal Query() {
        }
        public abstract void Run(Store source, TextWriter output);
    }

    public class SparqlEngine : Query {
        private readonly SparqlQuery query;

        public SparqlEngine(string query) {
            if(string.IsNullOrWhiteSpace(query)) {
                throw new QueryFormatException("The query text is empty.", null);
            }
            try {
                this.query = new SparqlQueryParser().ParseFromString(query);
            } catch(RdfException e) {
                throw new QueryFormatException(e.Message, e);
            }
        }

        public override void Run(Store source, TextWriter output) {
            if(source == null || output == null) {
                throw new ArgumentNullException(source == null ? "source" : "output");
            }
            Graph graph = new Graph();
            foreach(Statement s in source.Select(null, null, null)) {
                Literal literal = s.Object as Literal;
                graph.Assert(new Triple(graph.CreateUriNode(new Uri(s.Subject.Uri)), graph.CreateUriNode(new Uri(s.Predicate.Uri)),
                    literal != null ? (INode)graph.CreateLiteralNode(literal.Value) : graph.CreateUriNode(new Uri(((Entity)s.Object).Uri))));
            }
            object result = new LeviathanQueryProcessor(new InMemoryDataset(graph)).ProcessQuery(query);
            // dotNetRdf's writers close the writer they are given, so write to a buffer the caller's writer outlives.
            System.IO.StringWriter buffer = new System.IO.StringWriter();
            SparqlResultSet results = result as SparqlResultSet;
            if(results != null) {
                new SparqlXmlWriter().Save(results, buffer);
            } else {
                new RdfXmlWriter().Save((IGraph)result, buffer);
            }
            output.Write(buffer.ToString());
        }
    }

    public class QueryFormatException : Exception {
        internal QueryFormatException(string message, Exception inner) : base(message, inner) {
        }
    }
}
