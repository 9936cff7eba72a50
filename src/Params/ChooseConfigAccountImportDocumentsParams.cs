/*
 * Adds an import-document choice to the inherited account selection: a document type and a
 * document id, whose setters call OnChanged. The type is offered only for a Baselinker account,
 * and the id only when the type is also One.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Soneta.Business;
using Soneta.Types;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public class ChooseConfigAccountImportDocumentsParams : ChooseConfigAccountParams
    {
        public ChooseConfigAccountImportDocumentsParams(Context cx) : base(cx)
        {
        }

        public ImportDocumentType ImportDocumentType
        {
            get
            {
                return _importDocumentType;
            }
            set
            {
                _importDocumentType = value;
                OnChanged();
            }
        }
        private ImportDocumentType _importDocumentType;
        /// <summary>
        /// True only when AccountName names a Baselinker account; "Wszystkie" or an unknown name
        /// matches none and gives false.
        /// </summary>
        public bool IsVisibleImportDocumentType()
        {
            return configAccounts?.Where(ca => ca.Name == AccountName).FirstOrDefault()?.Type == EcommerceType.Baselinker;
        }

        public string DocumentId
        {
            get
            {
                return _documentId;
            }
            set
            {
                _documentId = value;
                OnChanged();
            }
        }
        private string _documentId;
        /// <summary>
        /// Both checks are needed because ImportDocumentType keeps its value when the account
        /// changes.
        /// </summary>
        public bool IsVisibleDocumentId()
        {
            return IsVisibleImportDocumentType() && ImportDocumentType == ImportDocumentType.One;
        }
    }
}
