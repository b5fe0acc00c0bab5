/*
 * Holds one DataTable, exposed as gvdata, which is null until a caller assigns it.
 */
using System.Data;

namespace B2CPortal.App_Code
{
    public class clsVariables
    {
        public clsVariables()
        { }

        private DataTable _gvdata = null;
        public DataTable gvdata
        {
            get { return _gvdata; }
            set { _gvdata = value; }
        }

    }
}
