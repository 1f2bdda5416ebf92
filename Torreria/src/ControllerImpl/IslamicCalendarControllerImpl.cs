/*
 * Fetches the calendar detail for one date, language, city and user, and passes the single parsed
 * model, or the server's message, to the view.
 */
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Models.IslamicCalendar;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
    public class IslamicCalendarControllerImpl : IIslamicCalendarController
    {
        IIslamicCalendar mIslamicCalendarView;
        HttpClientHelper mHttpClientHelper;
        public IslamicCalendarControllerImpl(IIslamicCalendar mIslamicCalendarView)
        {
            this.mIslamicCalendarView = mIslamicCalendarView;
            mHttpClientHelper = new HttpClientHelper();
        }
        /// <summary>
        /// Declared async void; the caller gets the outcome only via calendarDetailApiSuccess or
        /// calendarDetailApiFailure.
        /// </summary>
        public async void callCalendarDetailAPI(string date, string language, string cityId, string userId)
        {
            try
            {
                await mHttpClientHelper.GetCalendarDetail(date, language, cityId, userId, (Result) =>
                {
                    // The reply is a single-object envelope, so response.data is one
                    // IslamicCalendarModel, not a list.
                    BaseModel<IslamicCalendarModel> response = JsonConvert.DeserializeObject<BaseModel<IslamicCalendarModel>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mIslamicCalendarView.calendarDetailApiSuccess(response.data);
                    }
                    else
                    {
                        mIslamicCalendarView.calendarDetailApiFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Network and parsing exceptions both end here with one fixed text.
                mIslamicCalendarView.calendarDetailApiFailure("Something went wrong");
            }

        }
    }
}
