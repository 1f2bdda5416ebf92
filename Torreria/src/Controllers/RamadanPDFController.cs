/*
 * Contract for requesting a Ramadan PDF, implemented by RamadanPDFControllerImpl, which reports
 * through IRamadanPDF.
 */
using Torreria.Utils;
using System.Net.Http;
using Torreria.Models.Others;
using Torreria.Views;

namespace Torreria.Controllers
{
    public interface RamadanPDFController
    {
        void callRamadanPDFAPI(int city_id, string g_date, string language_id, string device_id);
    }
}
