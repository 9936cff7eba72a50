// Stand-in for the host ERP's SDK: business-module rows (dictionaries, feature definitions,
// attachments) and enums of Soneta.Business.Db.
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business.Db
{
    public enum SubTypeType
    {
        Unknown,
        Image,
        Document,
        Pdf
    }

    /// <summary>An item of a user dictionary (category "F.Name" for a dictionary feature).</summary>
    public partial class DictionaryItem : BusinessModule.DictionaryItemRow
    {
        public string Category { get; set; }
        public string Value { get; set; }
        public DictionaryItem Parent { get; set; }

        public override string ToString() => Value;
    }

    public class FeatureDefinition : Row
    {
        public string TableName { get; set; }
        public string Name { get; set; }
        public string Dictionary { get; set; }
    }

    /// <summary>A file attached to a row (photos of goods, documents).</summary>
    public class Attachment : Row
    {
        public Row Parent { get; set; }
        public string Name { get; set; }
        public byte[] Data { get; set; }
    }

    public partial class BusinessModule
    {
        public abstract class DictionaryItemRow : Row { }

        private BusinessModule(Session session)
        {
            Session = session;
            Dictionary = new DictionaryTable(session);
            FeatureDefs = new FeatureDefinitionTable(session);
            Attachments = new AttachmentTable(session);
        }

        public static BusinessModule GetInstance(Session session) => session.GetModule(s => new BusinessModule(s));

        public Session Session { get; }
        public DictionaryTable Dictionary { get; }
        public FeatureDefinitionTable FeatureDefs { get; }
        public AttachmentTable Attachments { get; }

        public class DictionaryTable : Table<DictionaryItem>
        {
            public DictionaryTable(Session session) : base(session)
            {
                WgParent = new Key<DictionaryItem>(() => Rows, d => d.Value);
            }

            public Key<DictionaryItem> WgParent { get; }
        }

        public class FeatureDefinitionTable : Table<FeatureDefinition>
        {
            public FeatureDefinitionTable(Session session) : base(session) { }

            public FeatureDefinition this[string tableName, string name] => Rows.FirstOrDefault(d => d.TableName == tableName && d.Name == name);
        }

        public class AttachmentTable : Table<Attachment>
        {
            public AttachmentTable(Session session) : base(session) { }

            public IEnumerable<Attachment> WgParent(Row parent) => Rows.Where(a => a.Parent == parent).OrderBy(a => a.ID).ToList();
        }
    }
}
