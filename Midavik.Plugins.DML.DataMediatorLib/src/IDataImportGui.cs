/*
 * Plugin contract for the import and add-empty-series dialogs, each given an owner window.
 */
using System.Windows.Forms;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    public interface IDataImportGui : IDataMediatorService
    {
        void DoImport(IWin32Window win32WindowOwner);

        void AddEmptySeries(IWin32Window win32WindowOwner);

        
    }
}
