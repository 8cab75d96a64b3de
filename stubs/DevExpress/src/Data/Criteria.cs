// Stand-in for DevExpress.Data.Filtering: criteria text parser, object evaluator and text writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Data.Filtering {
    public abstract class CriteriaOperator {
        public static CriteriaOperator Parse(string criteria, params object[] parameters) {
            if (criteria == null || criteria.Trim().Length == 0) return null;
            return new CriteriaParser(criteria, parameters ?? new object[0]).ParseAll();
        }

        internal abstract object Eval(object target);
        internal abstract void Write(StringBuilder sb);
        // Throws for a member the type lacks, as evaluating would; returns the operand's type where it is a member path.
        internal virtual Type CheckMembers(Type type) { return null; }

        public object Evaluate(object target) { return Eval(target); }

        public bool Fit(object target) {
            object v = Eval(target);
            return v is bool && (bool)v;
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal static object GetMember(object target, string name) {
            if (target == null) return null;
            XPBaseObject xo = target as XPBaseObject;
            XPMemberInfo m = xo == null ? null : xo.ClassInfo.FindMember(name);
            if (m != null) return m.GetValue(target);
            MemberInfo mi = XPClassInfo.FindDeclaredMember(target.GetType(), name);
            if (mi is PropertyInfo) return ((PropertyInfo)mi).GetValue(target, null);
            if (mi != null) return ((FieldInfo)mi).GetValue(target);
            throw new InvalidOperationException("The property '" + name + "' does not exist in " + target.GetType().Name + ".");
        }

        internal static object KeyOf(object value) {
            XPBaseObject o = value as XPBaseObject;
            return o == null ? value : o.Session.GetKeyValue(o);
        }

        internal static int? Compare(object a, object b) {
            a = KeyOf(a);
            b = KeyOf(b);
            if (a == null || b == null) return a == null && b == null ? 0 : (int?)null;
            if (a is Guid || b is Guid) {
                Guid ga, gb;
                if (Guid.TryParse(a.ToString(), out ga) && Guid.TryParse(b.ToString(), out gb)) return ga.CompareTo(gb);
                return null;
            }
            if (a is Enum && b is string) a = a.ToString();
            if (b is Enum && a is string) b = b.ToString();
            if (a is string || b is string) return a is string && b is string ? string.CompareOrdinal((string)a, (string)b) : (int?)null;
            if (IsNumber(a) && IsNumber(b)) {
                if (a is decimal || b is decimal) return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            }
            IComparable ca = a as IComparable;
            if (ca != null && a.GetType() == b.GetType()) return ca.CompareTo(b);
            return Equals(a, b) ? 0 : (int?)null;
        }

        static bool IsNumber(object v) {
            return v is Enum || v is bool || v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint || v is long
                || v is ulong || v is float || v is double || v is decimal;
        }

        internal static void WriteValue(StringBuilder sb, object value) {
            value = KeyOf(value);
            if (value == null) sb.Append("null");
            else if (value is string) sb.Append('\'').Append(((string)value).Replace("'", "''")).Append('\'');
            else if (value is bool) sb.Append((bool)value ? "True" : "False");
            else if (value is Guid) sb.Append('{').Append(value).Append('}');
            else if (value is DateTime) sb.Append('#').Append(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture)).Append('#');
            else if (value is Enum) sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (value is decimal) sb.Append(((decimal)value).ToString(CultureInfo.InvariantCulture)).Append('m');
            else if (value is IFormattable) sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            else sb.Append('\'').Append(value.ToString().Replace("'", "''")).Append('\'');
        }
    }

    /// <summary>
    /// Holds only the six comparison kinds and is internal. The public DevExpress
    /// BinaryOperatorType also has arithmetic and bitwise kinds.
    /// </summary>
    internal enum BinaryOperatorType { Equal, NotEqual, Less, LessOrEqual, Greater, GreaterOrEqual }

    public class BinaryOperator : CriteriaOperator {
        static readonly string[] texts = { "=", "<>", "<", "<=", ">", ">=" };

        public BinaryOperator(string propertyName, object value)
            : this(new OperandProperty(propertyName), new OperandValue(value), BinaryOperatorType.Equal) { }

        internal BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) {
            Left = left;
            Right = right;
            OperatorType = type;
        }

        internal CriteriaOperator Left { get; private set; }
        internal CriteriaOperator Right { get; private set; }
        internal BinaryOperatorType OperatorType { get; private set; }

        internal override object Eval(object target) {
            int? c = Compare(Left.Eval(target), Right.Eval(target));
            switch (OperatorType) {
                case BinaryOperatorType.Equal: return c == 0;
                case BinaryOperatorType.NotEqual: return c != 0;
                case BinaryOperatorType.Less: return c < 0;
                case BinaryOperatorType.LessOrEqual: return c <= 0;
                case BinaryOperatorType.Greater: return c > 0;
                default: return c >= 0;
            }
        }

        internal override Type CheckMembers(Type type) {
            Left.CheckMembers(type);
            Right.CheckMembers(type);
            return null;
        }

        internal override void Write(StringBuilder sb) {
            Left.Write(sb);
            sb.Append(' ').Append(texts[(int)OperatorType]).Append(' ');
            Right.Write(sb);
        }
    }

    /// <summary>
    /// In DevExpress, OperandProperty, OperandValue and AggregateOperand are public classes. Here
    /// they are internal, so only this parser and BinaryOperator can build them.
    /// </summary>
    internal sealed class OperandProperty : CriteriaOperator {
        public OperandProperty(string path) { Path = path; }
        public string Path { get; private set; }

        internal override object Eval(object target) {
            object v = target;
            foreach (string part in Path.Split('.')) {
                if (v == null) return null;
                v = GetMember(v, part);
            }
            return v;
        }

        internal override Type CheckMembers(Type type) {
            foreach (string part in Path.Split('.')) {
                if (type == null) return null;
                MemberInfo mi = XPClassInfo.FindDeclaredMember(type, part);
                if (mi == null) throw new InvalidOperationException("The property '" + part + "' does not exist in " + type.Name + ".");
                type = mi is PropertyInfo ? ((PropertyInfo)mi).PropertyType : ((FieldInfo)mi).FieldType;
            }
            return type;
        }

        internal override void Write(StringBuilder sb) { sb.Append('[').Append(Path).Append(']'); }
    }

    internal sealed class OperandValue : CriteriaOperator {
        public OperandValue(object value) { Value = value; }
        public object Value { get; private set; }
        internal override object Eval(object target) { return Value; }
        internal override void Write(StringBuilder sb) { WriteValue(sb, Value); }
    }

    /// <summary>
    /// Always joins exactly two operands. The DevExpress GroupOperator holds a list of operands,
    /// and chains of And or Or here become nested pairs.
    /// </summary>
    internal sealed class GroupOperator : CriteriaOperator {
        public GroupOperator(bool isAnd, CriteriaOperator left, CriteriaOperator right) { IsAnd = isAnd; Left = left; Right = right; }
        public bool IsAnd { get; private set; }
        public CriteriaOperator Left { get; private set; }
        public CriteriaOperator Right { get; private set; }

        internal override object Eval(object target) {
            bool l = Left.Fit(target);
            if (IsAnd ? !l : l) return l;
            return Right.Fit(target);
        }

        internal override Type CheckMembers(Type type) {
            Left.CheckMembers(type);
            Right.CheckMembers(type);
            return null;
        }

        internal override void Write(StringBuilder sb) {
            sb.Append('(');
            Left.Write(sb);
            sb.Append(IsAnd ? " And " : " Or ");
            Right.Write(sb);
            sb.Append(')');
        }
    }

    /// <summary>
    /// Covers only Not and Is Null. The DevExpress UnaryOperator has a UnaryOperatorType that also
    /// includes unary minus, plus and bitwise not.
    /// </summary>
    internal sealed class UnaryOperator : CriteriaOperator {
        public UnaryOperator(bool isNullTest, CriteriaOperator operand) { IsNullTest = isNullTest; Operand = operand; }
        public bool IsNullTest { get; private set; }
        public CriteriaOperator Operand { get; private set; }

        internal override object Eval(object target) {
            return IsNullTest ? Operand.Eval(target) == null : !Operand.Fit(target);
        }

        internal override Type CheckMembers(Type type) {
            Operand.CheckMembers(type);
            return null;
        }

        internal override void Write(StringBuilder sb) {
            if (IsNullTest) { Operand.Write(sb); sb.Append(" Is Null"); return; }
            sb.Append("Not (");
            Operand.Write(sb);
            sb.Append(')');
        }
    }

    internal sealed class AggregateOperand : CriteriaOperator {
        public AggregateOperand(string collection, CriteriaOperator condition, string function, CriteriaOperator operand) {
            Collection = collection;
            Condition = condition;
            Function = function;
            Operand = operand;
        }
        public string Collection { get; private set; }
        public CriteriaOperator Condition { get; private set; }
        public string Function { get; private set; }
        public CriteriaOperator Operand { get; private set; }

        internal override object Eval(object target) {
            IEnumerable items = new OperandProperty(Collection).Eval(target) as IEnumerable;
            List<object> list = items == null ? new List<object>() : items.Cast<object>().Where(o => ReferenceEquals(Condition, null) || Condition.Fit(o)).ToList();
            switch (Function) {
                case "Count": return list.Count;
                case "Exists": return list.Count > 0;
            }
            List<object> values = list.Select(o => Operand.Eval(o)).Where(v => v != null).ToList();
            switch (Function) {
                case "Sum":
                    if (values.Count > 0 && values.All(v => v is decimal)) return values.Sum(v => (decimal)v);
                    return values.Sum(v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
                case "Avg":
                    return values.Count == 0 ? null : (object)values.Average(v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
                case "Min":
                    return values.Count == 0 ? null : values.Aggregate((x, y) => Compare(x, y) <= 0 ? x : y);
                default:
                    return values.Count == 0 ? null : values.Aggregate((x, y) => Compare(x, y) >= 0 ? x : y);
            }
        }

        internal override Type CheckMembers(Type type) {
            Type collectionType = new OperandProperty(Collection).CheckMembers(type);
            Type element = collectionType != null && collectionType.IsGenericType ? collectionType.GetGenericArguments()[0] : null;
            if (!ReferenceEquals(Condition, null)) Condition.CheckMembers(element);
            if (!ReferenceEquals(Operand, null)) Operand.CheckMembers(element);
            return null;
        }

        internal override void Write(StringBuilder sb) {
            sb.Append('[').Append(Collection).Append("][");
            if (!ReferenceEquals(Condition, null)) Condition.Write(sb);
            sb.Append("].").Append(Function).Append('(');
            if (!ReferenceEquals(Operand, null)) Operand.Write(sb);
            sb.Append(')');
        }
    }

    /// <summary>
    /// Accepts only comparisons, Is Null, Not, And and Or, parentheses, ? parameters, literals and
    /// the six aggregates. The DevExpress criteria language also has In, Between, functions and
    /// arithmetic, which this parser rejects with a FormatException at the first unexpected
    /// character.
    /// </summary>
    internal sealed class CriteriaParser {
        static readonly string[] aggregates = { "Count", "Exists", "Sum", "Avg", "Min", "Max" };
        readonly string text;
        readonly object[] parameters;
        int pos, parameterIndex;

        public CriteriaParser(string text, object[] parameters) {
            this.text = text;
            this.parameters = parameters;
        }

        Exception Error(string message) {
            return new FormatException("Cannot parse criteria '" + text + "' at position " + pos + ": " + message + ".");
        }

        public CriteriaOperator ParseAll() {
            CriteriaOperator result = ParseOr();
            SkipSpaces();
            if (pos < text.Length) throw Error("unexpected '" + text[pos] + "'");
            if (parameterIndex != parameters.Length) throw Error("expected " + parameterIndex + " parameter(s), got " + parameters.Length);
            return result;
        }

        void SkipSpaces() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        bool Accept(string symbol) {
            SkipSpaces();
            if (string.CompareOrdinal(text, pos, symbol, 0, symbol.Length) != 0) return false;
            pos += symbol.Length;
            return true;
        }

        bool AcceptWord(string word) {
            SkipSpaces();
            int end = pos + word.Length;
            if (end > text.Length || string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')) return false;
            pos = end;
            return true;
        }

        void Expect(string symbol) { if (!Accept(symbol)) throw Error("expected '" + symbol + "'"); }

        CriteriaOperator ParseOr() {
            CriteriaOperator left = ParseAnd();
            while (AcceptWord("Or") || Accept("||")) left = new GroupOperator(false, left, ParseAnd());
            return left;
        }

        CriteriaOperator ParseAnd() {
            CriteriaOperator left = ParseNot();
            while (AcceptWord("And") || Accept("&&")) left = new GroupOperator(true, left, ParseNot());
            return left;
        }

        CriteriaOperator ParseNot() {
            if (AcceptWord("Not") || (!Peek("!=") && Accept("!"))) return new UnaryOperator(false, ParseNot());
            return ParseComparison();
        }

        bool Peek(string symbol) {
            SkipSpaces();
            return string.CompareOrdinal(text, pos, symbol, 0, symbol.Length) == 0;
        }

        CriteriaOperator ParseComparison() {
            CriteriaOperator left = ParseOperand();
            if (AcceptWord("Is")) {
                bool not = AcceptWord("Not");
                if (!AcceptWord("Null")) throw Error("expected 'Null'");
                CriteriaOperator test = new UnaryOperator(true, left);
                return not ? new UnaryOperator(false, test) : test;
            }
            BinaryOperatorType type;
            if (Accept("==") || Accept("=")) type = BinaryOperatorType.Equal;
            else if (Accept("!=") || Accept("<>")) type = BinaryOperatorType.NotEqual;
            else if (Accept("<=")) type = BinaryOperatorType.LessOrEqual;
            else if (Accept(">=")) type = BinaryOperatorType.GreaterOrEqual;
            else if (Accept("<")) type = BinaryOperatorType.Less;
            else if (Accept(">")) type = BinaryOperatorType.Greater;
            else return left;
            return new BinaryOperator(left, ParseOperand(), type);
        }

        CriteriaOperator ParseOperand() {
            SkipSpaces();
            if (pos >= text.Length) throw Error("unexpected end");
            char c = text[pos];
            if (c == '(') {
                pos++;
                CriteriaOperator inner = ParseOr();
                Expect(")");
                return inner;
            }
            if (c == '?') {
                pos++;
                if (parameterIndex >= parameters.Length) throw Error("missing value for parameter " + (parameterIndex + 1));
                return new OperandValue(parameters[parameterIndex++]);
            }
            if (c == '\'') return new OperandValue(ReadString());
            if (c == '#') return new OperandValue(ReadDelimited('#', s => DateTime.Parse(s, CultureInfo.InvariantCulture)));
            if (c == '{') return new OperandValue(ReadDelimited('}', s => new Guid(s)));
            if (char.IsDigit(c) || ((c == '-' || c == '.') && pos + 1 < text.Length && char.IsDigit(text[pos + 1]))) return new OperandValue(ReadNumber());
            if (AcceptWord("True")) return new OperandValue(true);
            if (AcceptWord("False")) return new OperandValue(false);
            if (AcceptWord("Null")) return new OperandValue(null);
            string path = ReadPath();
            if (Accept("[")) {
                CriteriaOperator condition = Peek("]") ? null : ParseOr();
                Expect("]");
                Expect(".");
                string function = aggregates.FirstOrDefault(a => AcceptWord(a));
                if (function == null) throw Error("expected an aggregate (Count, Exists, Sum, Avg, Min, Max)");
                Expect("(");
                CriteriaOperator operand = Peek(")") ? null : ParseOr();
                Expect(")");
                if (ReferenceEquals(operand, null) && function != "Count" && function != "Exists") throw Error(function + " needs an operand");
                return new AggregateOperand(path, condition, function, operand);
            }
            return new OperandProperty(path);
        }

        string ReadPath() {
            SkipSpaces();
            if (Accept("[")) {
                int end = text.IndexOf(']', pos);
                if (end < 0) throw Error("unclosed '['");
                string inner = text.Substring(pos, end - pos).Trim();
                pos = end + 1;
                if (inner.Length == 0) throw Error("empty property name");
                return inner;
            }
            StringBuilder sb = new StringBuilder();
            while (true) {
                int start = pos;
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
                if (pos == start || char.IsDigit(text[start])) throw Error("expected a property name");
                sb.Append(text, start, pos - start);
                if (pos + 1 < text.Length && text[pos] == '.' && (char.IsLetter(text[pos + 1]) || text[pos + 1] == '_')) {
                    sb.Append('.');
                    pos++;
                } else return sb.ToString();
            }
        }

        string ReadString() {
            StringBuilder sb = new StringBuilder();
            pos++;
            while (true) {
                if (pos >= text.Length) throw Error("unclosed string");
                char c = text[pos++];
                if (c == '\'') {
                    if (pos < text.Length && text[pos] == '\'') { sb.Append('\''); pos++; } else return sb.ToString();
                } else sb.Append(c);
            }
        }

        object ReadDelimited(char close, Func<string, object> convert) {
            int end = text.IndexOf(close, pos + 1);
            if (end < 0) throw Error("unclosed literal");
            string inner = text.Substring(pos + 1, end - pos - 1);
            pos = end + 1;
            try { return convert(inner); } catch (Exception e) { throw Error(e.Message); }
        }

        object ReadNumber() {
            int start = pos;
            if (text[pos] == '-') pos++;
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            string s = text.Substring(start, pos - start);
            if (pos < text.Length && (text[pos] == 'm' || text[pos] == 'M')) { pos++; return decimal.Parse(s, CultureInfo.InvariantCulture); }
            int i;
            if (int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i)) return i;
            long l;
            if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) return l;
            double d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            throw Error("bad number '" + s + "'");
        }
    }
}
