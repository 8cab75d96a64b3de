// Stand-in for DevExpress.Persistent.BaseImpl: the ready-made persistent classes and the audit trail.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Persistent.BaseImpl {
    public abstract class BaseObject : XPBaseObject {
        Guid oid = Guid.NewGuid();
        protected BaseObject(Session session) : base(session) { }
        [Browsable(false)]
        public Guid Oid { get { return oid; } private set { oid = value; } }
    }

    [DefaultProperty("FullName")]
    public class Person : BaseObject {
        string firstName, lastName, email, phoneNumber;
        DateTime birthday;
        Address address1;
        public Person(Session session) : base(session) { }
        public string FirstName { get { return firstName; } set { SetPropertyValue("FirstName", ref firstName, value); } }
        public string LastName { get { return lastName; } set { SetPropertyValue("LastName", ref lastName, value); } }
        /// <summary>
        /// First and last name are joined and trimmed, so FirstName "Ann" with a null LastName
        /// gives "Ann"; there is no middle name or format setting, unlike the DevExpress Person,
        /// whose full name follows FullNameFormat.
        /// </summary>
        public string FullName { get { return ((firstName ?? "") + " " + (lastName ?? "")).Trim(); } }
        public string Email { get { return email; } set { SetPropertyValue("Email", ref email, value); } }
        public DateTime Birthday { get { return birthday; } set { SetPropertyValue("Birthday", ref birthday, value); } }
        [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never)]
        public Address Address1 { get { return address1; } set { SetPropertyValue("Address1", ref address1, value); } }
        /// <summary>
        /// A single text in this stub, where the DevExpress Person has a PhoneNumbers collection of
        /// PhoneNumber objects.
        /// </summary>
        public string PhoneNumber { get { return phoneNumber; } set { SetPropertyValue("PhoneNumber", ref phoneNumber, value); } }
    }

    [DefaultProperty("City")]
    public class Address : BaseObject {
        string street, city, zipPostal;
        Country country;
        public Address(Session session) : base(session) { }
        public string Street { get { return street; } set { SetPropertyValue("Street", ref street, value); } }
        public string City { get { return city; } set { SetPropertyValue("City", ref city, value); } }
        public string ZipPostal { get { return zipPostal; } set { SetPropertyValue("ZipPostal", ref zipPostal, value); } }
        public Country Country { get { return country; } set { SetPropertyValue("Country", ref country, value); } }
    }

    [DefaultProperty("Name")]
    public class Country : BaseObject {
        string name;
        public Country(Session session) : base(session) { }
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }
    }

    [DefaultProperty("Name")]
    public class State : BaseObject {
        string name;
        public State(Session session) : base(session) { }
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }
    }

    [DefaultProperty("UserName")]
    public class User : BaseObject {
        string userName;
        public User(Session session) : base(session) { }
        public string UserName { get { return userName; } set { SetPropertyValue("UserName", ref userName, value); } }
    }

    [DefaultProperty("Subject")]
    public class Task : BaseObject {
        string subject;
        DateTime dueDate;
        public Task(Session session) : base(session) { }
        public string Subject { get { return subject; } set { SetPropertyValue("Subject", ref subject, value); } }
        public DateTime DueDate { get { return dueDate; } set { SetPropertyValue("DueDate", ref dueDate, value); } }
    }

    [DefaultProperty("Subject")]
    public class Event : BaseObject {
        string subject;
        DateTime startOn, endOn;
        public Event(Session session) : base(session) { }
        public string Subject { get { return subject; } set { SetPropertyValue("Subject", ref subject, value); } }
        public DateTime StartOn { get { return startOn; } set { SetPropertyValue("StartOn", ref startOn, value); } }
        public DateTime EndOn { get { return endOn; } set { SetPropertyValue("EndOn", ref endOn, value); } }
    }

    [DefaultProperty("FileName")]
    public class FileData : BaseObject {
        string fileName;
        byte[] content;
        public FileData(Session session) : base(session) { }
        public string FileName { get { return fileName; } set { SetPropertyValue("FileName", ref fileName, value); } }
        public byte[] Content { get { return content; } set { SetPropertyValue("Content", ref content, value); } }
        public override string ToString() { return fileName ?? ""; }
    }

    public abstract class FileAttachmentBase : BaseObject {
        FileData file;
        protected FileAttachmentBase(Session session) : base(session) { }
        [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never)]
        public FileData File { get { return file; } set { SetPropertyValue("File", ref file, value); } }
    }

    [DefaultProperty("PropertyName")]
    public class AuditDataItemPersistent : BaseObject {
        DateTime modifiedOn;
        string userName, operationType, auditedObjectType, auditedObjectKey, propertyName, oldValue, newValue;
        public AuditDataItemPersistent(Session session) : base(session) { }
        public DateTime ModifiedOn { get { return modifiedOn; } set { SetPropertyValue("ModifiedOn", ref modifiedOn, value); } }
        public string UserName { get { return userName; } set { SetPropertyValue("UserName", ref userName, value); } }
        public string OperationType { get { return operationType; } set { SetPropertyValue("OperationType", ref operationType, value); } }
        public string AuditedObjectType { get { return auditedObjectType; } set { SetPropertyValue("AuditedObjectType", ref auditedObjectType, value); } }
        public string AuditedObjectKey { get { return auditedObjectKey; } set { SetPropertyValue("AuditedObjectKey", ref auditedObjectKey, value); } }
        public string PropertyName { get { return propertyName; } set { SetPropertyValue("PropertyName", ref propertyName, value); } }
        public string OldValue { get { return oldValue; } set { SetPropertyValue("OldValue", ref oldValue, value); } }
        public string NewValue { get { return newValue; } set { SetPropertyValue("NewValue", ref newValue, value); } }
    }

    /// <summary>
    /// In this stub, a static helper finds audit records by the text of the audited object's key.
    /// Each record keeps the audited type's name and that key as strings. In DevExpress,
    /// AuditedObjectWeakReference is a persistent weak-reference class, and each record points to
    /// one through its AuditedObject property.
    /// </summary>
    public static class AuditedObjectWeakReference {
        public static IList<AuditDataItemPersistent> GetAuditTrail(Session session, object obj) {
            object key = obj == null ? null : session.GetKeyValue(obj);
            if (key == null) return null;
            return session.FindByMember(typeof(AuditDataItemPersistent), "AuditedObjectKey", key.ToString())
                .Cast<AuditDataItemPersistent>().OrderBy(a => a.ModifiedOn).ToList();
        }

        internal static List<XPBaseObject> CreateItems(Session session, IEnumerable<AuditChange> changes) {
            List<XPBaseObject> items = new List<XPBaseObject>();
            DateTime now = DateTime.Now;
            foreach (AuditChange c in changes) {
                if (c.Target is AuditDataItemPersistent) continue;
                AuditDataItemPersistent item = new AuditDataItemPersistent(session);
                item.ModifiedOn = now;
                item.UserName = SecuritySystem.CurrentUserName;
                item.OperationType = c.Operation;
                item.AuditedObjectType = c.Target.GetType().FullName;
                item.AuditedObjectKey = Convert.ToString(session.GetKeyValue(c.Target), CultureInfo.InvariantCulture);
                item.PropertyName = c.PropertyName;
                item.OldValue = Text(c.OldValue);
                item.NewValue = Text(c.NewValue);
                items.Add(item);
            }
            return items;
        }

        static string Text(object value) {
            if (value == null) return null;
            XPBaseObject o = value as XPBaseObject;
            if (o != null) {
                XPMemberInfo m = o.ClassInfo.DefaultMember;
                object shown = m != null ? m.GetValue(o) : null;
                return Convert.ToString(shown ?? o.Session.GetKeyValue(o), CultureInfo.InvariantCulture);
            }
            byte[] bytes = value as byte[];
            if (bytes != null) return bytes.Length + " bytes";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
