// Stand-in for SemWeb: a triple store kept in an SQLite table ("sqlite:<table>:<connection string>").
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SemWeb {
    public class Store : IDisposable {
        private readonly string connectionString;
        private readonly string table;
        private bool disposed;

        private Store(string connectionString, string table) {
            this.connectionString = connectionString;
            this.table = table;
            Execute("CREATE TABLE IF NOT EXISTS " + table + " (subject TEXT NOT NULL, predicate TEXT NOT NULL, " +
                "object TEXT NOT NULL, isliteral INTEGER NOT NULL, UNIQUE (subject, predicate, object, isliteral))", null, null);
        }

        /// <summary>
        /// Only specs of the form "sqlite:&lt;table&gt;:&lt;connection string&gt;" are accepted
        /// here, unlike SemWeb, whose Store.Create also takes other kinds of store, such as an
        /// in-memory one.
        /// </summary>
        public static Store Create(string spec) {
            string[] parts = (spec ?? "").Split(new[] { ':' }, 3);
            if(parts.Length != 3 || parts[0] != "sqlite" || parts[2].Trim().Length == 0) {
                throw new ArgumentException("Unsupported store specification: " + spec);
            }
            if(!Regex.IsMatch(parts[1], "^[A-Za-z_][A-Za-z0-9_]*$")) {
                throw new ArgumentException("Invalid table name in store specification: " + spec);
            }
            return new Store(parts[2], parts[1] + "_statements");
        }

        public void Add(Statement statement) {
            Execute("INSERT OR IGNORE INTO " + table + " (subject, predicate, object, isliteral) VALUES (@s, @p, @o, @l)",
                cmd => Bind(cmd, statement.Subject, statement.Predicate, statement.Object), null);
        }

        public Entity[] SelectSubjects(Entity predicate, Resource @object) {
            List<Entity> result = new List<Entity>();
            foreach(Statement s in Select(null, predicate, @object)) {
                result.Add(s.Subject);
            }
            return result.ToArray();
        }

        public Resource[] SelectObjects(Entity subject, Entity predicate) {
            List<Resource> result = new List<Resource>();
            foreach(Statement s in Select(subject, predicate, null)) {
                result.Add(s.Object);
            }
            return result.ToArray();
        }

        internal List<Statement> Select(Entity subject, Entity predicate, Resource @object) {
            List<Statement> result = new List<Statement>();
            Execute("SELECT subject, predicate, object, isliteral FROM " + table +
                " WHERE (@s IS NULL OR subject = @s) AND (@p IS NULL OR predicate = @p)" +
                " AND (@o IS NULL OR (object = @o AND isliteral = @l)) ORDER BY rowid",
                cmd => Bind(cmd, subject, predicate, @object),
                reader => {
                    string o = reader.GetString(2);
                    result.Add(new Statement(new Entity(reader.GetString(0)), new Entity(reader.GetString(1)),
                        reader.GetInt32(3) != 0 ? (Resource)new Literal(o) : new Entity(o)));
                });
            return result;
        }

        // Sets @s, @p, @o (null for a term left open) and @l (1 when the object is a literal).
        private static void Bind(SqliteCommand cmd, Entity subject, Entity predicate, Resource @object) {
            Literal literal = @object as Literal;
            cmd.Parameters.AddWithValue("@s", subject == null ? null : subject.Uri);
            cmd.Parameters.AddWithValue("@p", predicate == null ? null : predicate.Uri);
            cmd.Parameters.AddWithValue("@o", @object == null ? null : literal != null ? literal.Value : ((Entity)@object).Uri);
            cmd.Parameters.AddWithValue("@l", literal != null ? 1 : 0);
        }

        // Each call opens its own connection, so a store that is never disposed holds no file open.
        private void Execute(string sql, Action<SqliteCommand> bind, Action<SqliteDataReader> read) {
            if(disposed) {
                throw new ObjectDisposedException("Store");
            }
            using(SqliteConnection connection = new SqliteConnection(connectionString))
            using(SqliteCommand cmd = new SqliteCommand(sql, connection)) {
                connection.Open();
                if(bind != null) {
                    bind(cmd);
                }
                if(read == null) {
                    cmd.ExecuteNonQuery();
                    return;
                }
                using(SqliteDataReader reader = cmd.ExecuteReader()) {
                    while(reader.Read()) {
                        read(reader);
                    }
                }
            }
        }

        public void Dispose() {
            disposed = true;
        }
    }
}
