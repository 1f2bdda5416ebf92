/*
 * Callbacks for a Ramadan PDF request, giving a file name or a message.
 */
using Torreria.Models.Others;

namespace Torreria.Views
{
    public interface IRamadanPDF
    {
        void onRamadanPDFSuccess(string fileName);

        void onRamadanPDFFailure(string message);
    }
}
