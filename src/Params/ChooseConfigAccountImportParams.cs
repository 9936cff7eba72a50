/*
 * Holds product-import choices on top of the account selection: an import type, a single product
 * id and an insert-mode flag, each setter calling OnChanged. The import type decides which of the
 * other two fields is shown and what InsertModeByImportType returns.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Soneta.Business;
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public class ChooseConfigAccountImportParams : ChooseConfigAccountParams
    {
        public ChooseConfigAccountImportParams(Context cx) : base(cx)
        {
        }

        public ImportType ImportType
        {
            get
            {
                return _importType;
            }
            set
            {
                _importType = value;
                OnChanged();
            }
        }
        private ImportType _importType;

        public string ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                OnChanged();
            }
        }
        private string _productId;
        public bool IsVisibleProductId()
        {
            return ImportType == ImportType.One;
        }

        public bool InsertMode
        {
            get
            {
                return _insertMode;
            }
            set
            {
                _insertMode = value;
                OnChanged();
            }
        }
        private bool _insertMode;
        public bool IsVisibleInsertMode()
        {
            return ImportType == ImportType.All || ImportType == ImportType.OnlyActive;
        }

        /// <summary>
        /// For All and OnlyActive this is the user's InsertMode. For any other type, One included,
        /// it is true whatever InsertMode holds, so One with InsertMode false still gives true.
        /// </summary>
        public bool InsertModeByImportType
        {
            get
            {
                return IsVisibleInsertMode() ? InsertMode : true;
            }
        }
    }
}
