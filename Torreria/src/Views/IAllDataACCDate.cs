/*
 * Callbacks for the all-data-by-date request, giving one AllData result or a message.
 */
using Torreria.Models.Home;

namespace Torreria.Views
{
    public interface IAllDataACCDate
    {
        void onAlldataACCDateSuccess(AllData allData);

        void onAlldataACCDateFailure(string message);
    }
}
