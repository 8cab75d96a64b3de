// Stand-in for DevExpress XPO: the SQLite data layer (one table per persistent class, link tables for many-to-many).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo {
    public interface IDataLayer : IXPDictionaryProvider { }

    public static class XpoDefault {
        /// <summary>
        /// Internal here, while XPO's XpoDefault.DataLayer is public and set by the application;
        /// sessions made without a layer fall back to it.
        /// </summary>
        internal static IDataLayer DataLayer { get; set; }

        /// <summary>
        /// Takes no AutoCreateOption and opens every connection string with SQLite, unlike XPO,
        /// which picks the provider named in the string; the schema is always created or widened
        /// with added columns, and the first layer made here becomes XpoDefault.DataLayer, which
        /// XPO's GetDataLayer leaves to the caller.
        /// </summary>
        public static IDataLayer GetDataLayer(string connectionString, XPDictionary dictionary) {
            IDataLayer layer = new SqliteDataLayer(connectionString, dictionary ?? new XPDictionary());
            if (DataLayer == null) DataLayer = layer;
            return layer;
        }
    }

    internal sealed class SqliteDataLayer : IDataLayer, IDisposable {
        readonly SqliteConnection connection;
        readonly HashSet<string> ensured = new HashSet<string>();
        SqliteTransaction transaction;

        public SqliteDataLayer(string connectionString, XPDictionary dictionary) {
            Dictionary = dictionary;
            connection = new SqliteConnection(connectionString);
            connection.Open();
            Begin();
            try {
                foreach (XPClassInfo ci in dictionary.Classes.ToList()) EnsureClass(ci);
                End(true);
            } catch {
                End(false);
                throw;
            }
        }

        public XPDictionary Dictionary { get; private set; }

        internal static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        internal static string LinkTable(XPMemberInfo m) { return m.AssociationName; }

        SqliteCommand Command(string sql, params object[] args) {
            SqliteCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = transaction;
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        void Execute(string sql, params object[] args) {
            using (SqliteCommand cmd = Command(sql, args)) cmd.ExecuteNonQuery();
        }

        static string ColumnType(XPMemberInfo m) {
            Type t = Nullable.GetUnderlyingType(m.MemberType) ?? m.MemberType;
            if (t == typeof(float) || t == typeof(double)) return "REAL";
            if (t.IsEnum || t == typeof(bool) || t == typeof(DateTime) || t == typeof(TimeSpan) || (t.IsPrimitive && t != typeof(char))) return "INTEGER";
            if (t == typeof(byte[])) return "BLOB";
            return "TEXT";
        }

        internal void EnsureClass(XPClassInfo ci) {
            if (ci.IsAbstract || ci.KeyProperty == null) return;
            lock (this) {
                if (!ensured.Add(ci.TableName)) return;
                HashSet<string> existing = Columns(ci.TableName);
                List<XPMemberInfo> members = ci.PersistentMembers.Where(m => m != ci.KeyProperty).ToList();
                if (existing.Count == 0) {
                    Execute("CREATE TABLE " + Quote(ci.TableName) + " (" + Quote(ci.KeyProperty.MappingField) + " TEXT PRIMARY KEY"
                        + string.Concat(members.Select(m => ", " + Quote(m.MappingField) + " " + ColumnType(m))) + ")");
                } else {
                    foreach (XPMemberInfo m in members) {
                        if (existing.Add(m.MappingField)) Execute("ALTER TABLE " + Quote(ci.TableName) + " ADD COLUMN " + Quote(m.MappingField) + " " + ColumnType(m));
                    }
                }
                foreach (XPMemberInfo m in ci.CollectionMembers.Where(x => x.IsManyToMany)) {
                    if (!ensured.Add("link:" + LinkTable(m))) continue;
                    Execute("CREATE TABLE IF NOT EXISTS " + Quote(LinkTable(m)) + " (" + Quote(m.Name) + " TEXT, " + Quote(m.AssociatedMember.Name) + " TEXT)");
                }
            }
        }

        HashSet<string> Columns(string table) {
            HashSet<string> result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand cmd = Command("PRAGMA table_info(" + Quote(table) + ")"))
            using (IDataReader r = cmd.ExecuteReader()) {
                while (r.Read()) result.Add(r.GetString(1));
            }
            return result;
        }

        internal List<Dictionary<string, object>> Select(XPClassInfo ci, string column, object value) {
            EnsureClass(ci);
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            string sql = "SELECT * FROM " + Quote(ci.TableName) + (column != null ? " WHERE " + Quote(column) + " = @p0" : "") + " ORDER BY rowid";
            lock (this) {
                using (SqliteCommand cmd = column != null ? Command(sql, value) : Command(sql))
                using (IDataReader r = cmd.ExecuteReader()) {
                    while (r.Read()) {
                        Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        internal void Insert(XPClassInfo ci, IList<KeyValuePair<string, object>> values) {
            EnsureClass(ci);
            string cols = string.Join(", ", values.Select(v => Quote(v.Key)));
            string pars = string.Join(", ", values.Select((v, i) => "@p" + i));
            Execute("INSERT INTO " + Quote(ci.TableName) + " (" + cols + ") VALUES (" + pars + ")", values.Select(v => v.Value).ToArray());
        }

        internal void Update(XPClassInfo ci, object key, IList<KeyValuePair<string, object>> values) {
            if (values.Count == 0) return;
            EnsureClass(ci);
            string sets = string.Join(", ", values.Select((v, i) => Quote(v.Key) + " = @p" + i));
            List<object> args = values.Select(v => v.Value).ToList();
            args.Add(key);
            Execute("UPDATE " + Quote(ci.TableName) + " SET " + sets + " WHERE " + Quote(ci.KeyProperty.MappingField) + " = @p" + values.Count, args.ToArray());
        }

        internal void Delete(XPClassInfo ci, object key) {
            EnsureClass(ci);
            Execute("DELETE FROM " + Quote(ci.TableName) + " WHERE " + Quote(ci.KeyProperty.MappingField) + " = @p0", key);
            foreach (XPMemberInfo m in ci.CollectionMembers.Where(x => x.IsManyToMany)) {
                Execute("DELETE FROM " + Quote(LinkTable(m)) + " WHERE " + Quote(m.AssociatedMember.Name) + " = @p0", key);
            }
        }

        internal List<string> SelectLinks(XPMemberInfo m, object ownerKey) {
            EnsureClass(m.Owner);
            List<string> keys = new List<string>();
            lock (this) {
                using (SqliteCommand cmd = Command("SELECT " + Quote(m.Name) + " FROM " + Quote(LinkTable(m)) + " WHERE " + Quote(m.AssociatedMember.Name) + " = @p0 ORDER BY rowid", ownerKey))
                using (IDataReader r = cmd.ExecuteReader()) {
                    while (r.Read()) if (!r.IsDBNull(0)) keys.Add(r.GetString(0));
                }
            }
            return keys;
        }

        internal void AddLink(XPMemberInfo m, object ownerKey, object elementKey) {
            Execute("INSERT INTO " + Quote(LinkTable(m)) + " (" + Quote(m.Name) + ", " + Quote(m.AssociatedMember.Name) + ") VALUES (@p0, @p1)", elementKey, ownerKey);
        }

        internal void RemoveLink(XPMemberInfo m, object ownerKey, object elementKey) {
            Execute("DELETE FROM " + Quote(LinkTable(m)) + " WHERE " + Quote(m.Name) + " = @p0 AND " + Quote(m.AssociatedMember.Name) + " = @p1", elementKey, ownerKey);
        }

        internal void Begin() { transaction = connection.BeginTransaction(); }

        internal void End(bool commit) {
            if (transaction == null) return;
            if (commit) transaction.Commit(); else { transaction.Rollback(); ensured.Clear(); }
            transaction.Dispose();
            transaction = null;
        }

        internal static object ToDb(object value) {
            if (value == null) return null;
            XPBaseObject o = value as XPBaseObject;
            if (o != null) return Convert.ToString(o.Session.GetKeyValue(o), CultureInfo.InvariantCulture);
            if (value is Enum) return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is bool) return (bool)value ? 1L : 0L;
            if (value is DateTime) return ((DateTime)value).ToBinary();
            if (value is TimeSpan) return ((TimeSpan)value).Ticks;
            if (value is Guid) return value.ToString();
            if (value is decimal) return ((decimal)value).ToString(CultureInfo.InvariantCulture);
            if (value is char) return value.ToString();
            return value;
        }

        internal static object FromDb(Type type, object value) {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (t == typeof(bool)) return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (t == typeof(DateTime)) return DateTime.FromBinary(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (t == typeof(TimeSpan)) return new TimeSpan(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (t == typeof(Guid)) return new Guid(value.ToString());
            if (t == typeof(char)) return value.ToString().Length > 0 ? value.ToString()[0] : '\0';
            if (t == typeof(byte[])) return value as byte[];
            if (t == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }

        public void Dispose() { connection.Dispose(); }
    }
}
