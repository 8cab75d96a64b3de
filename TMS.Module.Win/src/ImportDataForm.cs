/*
 * Loads a CSV file into new objects of a user-chosen persistent class through one ObjectSpace that
 * the form keeps for every call. The constructor fills the class list; the Import button calls
 * ImportSelected, which checks the choices and turns any exception into the message shown. Import
 * first runs ReadCsv, maps header cells with FindMember and converts every cell with ParseValue,
 * and only then creates, saves and commits all objects in a single CommitChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace TMS.Module.Win
{
    /// <summary>
    /// Imports the rows of a CSV file as new objects of a chosen business class. The header row
    /// names the properties; a reference cell is matched against the referenced class's default
    /// property. Every row is checked before any object is created, so a bad file imports nothing.
    /// </summary>
    public partial class ImportDataForm : Form
    {
        private readonly ObjectSpace objectSpace;

        public ImportDataForm(ObjectSpace objectSpace)
        {
            this.objectSpace = objectSpace;
            InitializeComponent();
            List<Type> types = new List<Type>();
            // CreateNewObject cannot build an abstract class, so those are left out of the list,
            // together with classes lacking a CLR type and non-public ones.
            foreach (XPClassInfo classInfo in objectSpace.Session.Dictionary.Classes)
            {
                if (!classInfo.IsAbstract && classInfo.ClassType != null && classInfo.ClassType.IsPublic)
                {
                    types.Add(classInfo.ClassType);
                }
            }
            types.Sort(delegate(Type a, Type b) { return string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase); });
            classComboBox.DisplayMember = "Name";
            foreach (Type type in types)
            {
                classComboBox.Items.Add(type);
            }
        }

        public Type SelectedClass
        {
            get { return classComboBox.SelectedItem as Type; }
            set { classComboBox.SelectedItem = value; }
        }

        public string FilePath
        {
            get { return fileTextBox.Text; }
            set { fileTextBox.Text = value; }
        }

        /// <summary>
        /// Imports the chosen file into the chosen class and returns the text to show the user.
        /// </summary>
        public string ImportSelected()
        {
            Type type = SelectedClass;
            if (type == null)
            {
                return "Choose a business class.";
            }
            // These checks give the common mistakes a plain message; a file that disappears
            // afterwards still fails inside Import and is caught below.
            if (!File.Exists(FilePath))
            {
                return "Choose an existing CSV file.";
            }
            try
            {
                int count = Import(type, FilePath);
                return string.Format("Imported {0} {1} object(s).", count, type.Name);
            }
            catch (Exception e)
            {
                // Any exception, not only InvalidDataException, becomes the returned text,
                // including a failed commit rethrown by Import.
                return e.Message;
            }
        }

        /// <summary>
        /// Creates one object of the type per data row of the CSV file, commits them and returns
        /// their number. Throws InvalidDataException, having created nothing, when the file does
        /// not fit the class.
        /// </summary>
        public int Import(Type type, string path)
        {
            Session session = objectSpace.Session;
            XPClassInfo classInfo = session.GetClassInfo(type);
            // Row 0 is the header; a file holding only blank lines gives zero rows, because
            // ReadCsv drops them.
            List<string[]> rows = ReadCsv(File.ReadAllText(path));
            if (rows.Count == 0)
            {
                throw new InvalidDataException("The file has no header row; nothing was imported.");
            }
            string[] header = rows[0];
            XPMemberInfo[] members = new XPMemberInfo[header.Length];
            // Header cells are trimmed and every one must resolve, so a trailing comma on the
            // header adds an empty name that stops the import; two columns naming one property
            // both map to it, and the later non-empty cell wins.
            for (int c = 0; c < header.Length; c++)
            {
                members[c] = FindMember(classInfo, header[c].Trim());
                if (members[c] == null)
                {
                    throw new InvalidDataException(string.Format("The column '{0}' names no property of {1} that can be set; nothing was imported.", header[c], type.Name));
                }
            }
            // Cache of all existing objects per referenced class, filled on first use and shared
            // by every row of this call, so each class is queried once.
            Dictionary<XPClassInfo, IList> referenced = new Dictionary<XPClassInfo, IList>();
            List<object[]> values = new List<object[]>();
            for (int r = 1; r < rows.Count; r++)
            {
                if (rows[r].Length != header.Length)
                {
                    throw new InvalidDataException(string.Format("Line {0} has {1} values but the header has {2}; nothing was imported.", r + 1, rows[r].Length, header.Length));
                }
                object[] rowValues = new object[header.Length];
                for (int c = 0; c < header.Length; c++)
                {
                    rowValues[c] = ParseValue(session, members[c], rows[r][c], r + 1, referenced);
                }
                values.Add(rowValues);
            }
            // Reached only after every row has parsed, so any InvalidDataException above leaves
            // the session untouched.
            foreach (object[] rowValues in values)
            {
                object obj = classInfo.CreateNewObject(session);
                for (int c = 0; c < members.Length; c++)
                {
                    if (rowValues[c] != null)
                    {
                        members[c].SetValue(obj, rowValues[c]);
                    }
                }
                session.Save(obj);
            }
            try
            {
                // If the commit throws and the session is a UnitOfWork, its pending changes are
                // rolled back before the exception is rethrown with its stack intact.
                objectSpace.CommitChanges();
            }
            catch
            {
                UnitOfWork unitOfWork = session as UnitOfWork;
                if (unitOfWork != null)
                {
                    unitOfWork.RollbackTransaction();
                }
                throw;
            }
            return values.Count;
        }

        /// <summary>
        /// Returns the first public, writable, non-collection member whose name equals the header
        /// ignoring case, or null, so read-only properties and collections can never be import
        /// columns.
        /// </summary>
        private static XPMemberInfo FindMember(XPClassInfo classInfo, string name)
        {
            foreach (XPMemberInfo member in classInfo.Members)
            {
                if (member.IsPublic && !member.IsReadOnly && !member.IsCollection
                    && string.Equals(member.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return member;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the cell's value for the member, or null for an empty cell (the member keeps its
        /// default).
        /// </summary>
        private static object ParseValue(Session session, XPMemberInfo member, string text, int line, Dictionary<XPClassInfo, IList> referenced)
        {
            // Whitespace-only cells count as empty; a string cell with text keeps its spaces,
            // since only the other branches trim.
            if (text.Trim().Length == 0)
            {
                return null;
            }
            XPClassInfo referenceType = member.ReferenceType;
            if (referenceType != null)
            {
                // The referenced class's default member is the matching key; without one a
                // reference column cannot be resolved.
                XPMemberInfo key = referenceType.DefaultMember;
                if (key == null)
                {
                    throw new InvalidDataException(string.Format("{0} has no default property to match '{1}' against; nothing was imported.", referenceType.ClassType.Name, text));
                }
                IList candidates;
                if (!referenced.TryGetValue(referenceType, out candidates))
                {
                    // A null criteria loads every object of the class, and the creation pass comes
                    // later, so no object made by this import can be matched.
                    candidates = session.GetObjects(referenceType.ClassType, null);
                    referenced.Add(referenceType, candidates);
                }
                foreach (object candidate in candidates)
                {
                    // A null key becomes an empty string, which a non-empty cell never equals;
                    // comparison ignores case and the first match in load order wins.
                    if (string.Equals(Convert.ToString(key.GetValue(candidate), CultureInfo.InvariantCulture), text.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return candidate;
                    }
                }
                throw new InvalidDataException(string.Format("Line {0}: no {1} has {2} '{3}'; nothing was imported.", line, referenceType.ClassType.Name, key.Name, text));
            }
            // Nullable columns parse as their underlying type, so an int? column accepts "42" and
            // an empty cell leaves it unset.
            Type type = Nullable.GetUnderlyingType(member.MemberType) ?? member.MemberType;
            try
            {
                if (type == typeof(string))
                {
                    return text;
                }
                if (type.IsEnum)
                {
                    // Case is ignored and numeric text is accepted, so "single" and "0" both give
                    // MaritalStatus.Single.
                    return Enum.Parse(type, text.Trim(), true);
                }
                if (type == typeof(Guid))
                {
                    return new Guid(text.Trim());
                }
                // Invariant culture, so "3.5" parses as a double; a type without IConvertible
                // throws InvalidCastException, reported below.
                return Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                throw new InvalidDataException(string.Format("Line {0}: '{1}' is not a valid {2} for {3}; nothing was imported.", line, text, type.Name, member.Name));
            }
        }

        /// <summary>
        /// Splits CSV text into rows of fields: comma separated, fields in double quotes may hold
        /// commas, line breaks and doubled quotes. Blank lines are skipped.
        /// </summary>
        internal static List<string[]> ReadCsv(string text)
        {
            List<string[]> rows = new List<string[]>();
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            // Running one step past the end with a synthetic '\n' flushes the last field and row
            // when the text lacks a final line break.
            for (int i = 0; i <= text.Length; i++)
            {
                char ch = i < text.Length ? text[i] : '\n';
                if (quoted)
                {
                    if (i == text.Length)
                    {
                        throw new InvalidDataException("A quoted value is not closed; nothing was imported.");
                    }
                    if (ch != '"')
                    {
                        field.Append(ch);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        // A doubled quote inside quotes is one literal quote and the second is
                        // skipped, so the cell """" yields a single quote character.
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (ch == '"')
                {
                    // A quote opens quoting anywhere in a field, not just at its start: a"b"c
                    // reads as abc.
                    quoted = true;
                }
                else if (ch == ',')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    fields.Add(field.ToString());
                    field.Length = 0;
                    // fields[0] exists because a field was just added; a line of spaces or an
                    // empty quoted value is skipped, but ",," is kept as three empty fields.
                    if (fields.Count > 1 || fields[0].Trim().Length > 0)
                    {
                        rows.Add(fields.ToArray());
                    }
                    fields.Clear();
                }
                else
                {
                    field.Append(ch);
                }
            }
            return rows;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FilePath = dialog.FileName;
                }
            }
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            string message = ImportSelected();
            statusLabel.Text = message;
            MessageBox.Show(this, message, Text);
        }
    }
}
