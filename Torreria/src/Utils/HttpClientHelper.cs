/*
 * Wraps one shared HttpClient to send form-encoded POST requests to the backend, with one method
 * per endpoint. The constructor builds the handler and the client once. Every request method then
 * turns its arguments into a list of form fields, posts it to ApiConst.TORRERIA_BASE_URL plus an
 * endpoint path, and passes the raw HttpResponseMessage to the caller's action callback. Status
 * codes and bodies are not checked here, so parsing and error handling fall to the callback. A
 * thrown network error or cancellation faults the returned Task, and the callback is then not
 * called. Where an endpoint takes a numeric language id, getLanguageId maps the app's language
 * code first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Torreria.DependencyServices;
using Xamarin.Forms;

namespace Torreria.Utils
{
    /// <summary>
    /// Each instance owns its own handler and client, and nothing here is static, so two helpers
    /// hold two separate clients with separate connection pools.
    /// </summary>
    public class HttpClientHelper
    {
        /// <summary>
        /// Created at most once per instance, in CreateClient, and then handed to the client, which
        /// uses it for every request it sends.
        /// </summary>
        private HttpClientHandler mHttpClientHandler;
        /// <summary>
        /// Shared by every request method. It is null only until CreateClient runs, and the
        /// constructor runs it, so the request methods dereference it without checking.
        /// </summary>
        private HttpClient mHttpClient;
        public HttpClientHelper()
        {
            // Has to happen before any request method is called, since each one calls
            // mHttpClient.PostAsync directly.
            CreateClient();
        }

        /// <summary>
        /// Creates the handler, then the client, only when each is still missing, and returns the
        /// cached client. A second call returns the same instance rather than a new one, so a
        /// setting made on it, such as Timeout, applies to every later request from this helper.
        /// </summary>
        public HttpClient CreateClient()
        {
            // Skipped when a handler already exists, so repeated calls keep the handler the client
            // was built on.
            if (mHttpClientHandler == null)
            {
                // The platform's handler when it registers one; a plain one otherwise, and when no
                // app is running (DependencyService needs Forms started).
                mHttpClientHandler = (Application.Current == null ? null : DependencyService.Get<IHTTPClientHandlerCreationService>()?.GetInsecureHandler()) ?? new HttpClientHandler();
            }
            // Runs only once. HttpClient rejects changes to Timeout after its first request has
            // been sent, so the timeout is set here, right after construction.
            if(mHttpClient == null) 
            {
                mHttpClient = new System.Net.Http.HttpClient(mHttpClientHandler);
                // 1000 seconds, about 16.7 minutes, is the limit for every request. Only
                // GetPrayerTime adds a shorter limit of its own, 30 seconds.
                mHttpClient.Timeout = TimeSpan.FromSeconds(1000);
            }
            return mHttpClient;
        }

        /// <summary>
        /// Maps the app language code to the id the backend takes in language_id: "en" gives "1"
        /// and "ar" gives "2". Any other value, including "EN" or "en-US", gives an empty string,
        /// because the comparison is exact and case-sensitive. A null language throws
        /// NullReferenceException, because Equals is called on it.
        /// </summary>
        private String getLanguageId(String language) 
        {
            if (language.Equals("en"))
            {
                return "1";
            }
            else if (language.Equals("ar"))
            {
                return "2";
            }
            // Unknown codes end up here, so the form still carries a language_id field, but with
            // an empty value.
            return "";
        }

        /// <summary>
        /// Sends the device details together with the raw language code under "language"; this code
        /// is not passed through getLanguageId.
        /// </summary>
        public async Task GetLogin(string deviceId, string deviceToken, string deviceType, string city, string language, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("device_id", deviceId),
                new KeyValuePair<string, string>("device_token", deviceToken),
                new KeyValuePair<string, string>("device_type", deviceType),
                new KeyValuePair<string, string>("city_name", city),
                new KeyValuePair<string, string>("language", language),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_LOGIN, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            // Runs only after PostAsync completes. Because of ConfigureAwait(false), it may run on
            // a thread-pool thread, so UI work inside the callback has to marshal back to the main
            // thread. Any status code, success or not, is handed over, and the response is not
            // disposed here.
            action(returnResult);
        }

        /// <summary>
        /// Posts a prayer alarm entry. prayertypeText is sent twice, under prayertype_text and
        /// Prayertype_text_arabic, with the same value each time. language is converted to its
        /// numeric id, so "en" goes out as "1".
        /// </summary>
        public async Task AddPrayerDetail(string userId, string gpDate, string changePrayertime, string prayertypeText, string language, string cityId, string actionMode, string prayerTypeId, string userAlarmId, string soundId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("user_id", userId),
                new KeyValuePair<string, string>("gp_date", gpDate),
                new KeyValuePair<string, string>("change_prayertime", changePrayertime),
                new KeyValuePair<string, string>("prayertype_text", prayertypeText),
                new KeyValuePair<string, string>("Prayertype_text_arabic", prayertypeText),
                new KeyValuePair<string, string>("language_id", getLanguageId(language)),
                new KeyValuePair<string, string>("city_id", cityId),
                new KeyValuePair<string, string>("action_mode", actionMode),
                new KeyValuePair<string, string>("prayertype_id", prayerTypeId),
                new KeyValuePair<string, string>("useralaram_id", userAlarmId),
                new KeyValuePair<string, string>("sound_id", soundId),

            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_USER_PRAYER, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The boolean filters go out as "True" or "False" from bool.ToString. radius, page and
        /// mosque_type go out as integer text, so radius 5000 becomes "5000".
        /// </summary>
        public async Task GetNearByMosque(string latitude, string longitude, int radius, int page, bool woman_corner, bool specials_places, int mosque_type, string language, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("latitude", latitude),
                new KeyValuePair<string, string>("longitude", longitude),
                new KeyValuePair<string, string>("radius", radius.ToString()),
                new KeyValuePair<string, string>("page", page.ToString()),
                new KeyValuePair<string, string>("woman_corner", woman_corner.ToString()),
                new KeyValuePair<string, string>("specials_places", specials_places.ToString()),
                new KeyValuePair<string, string>("mosque_type", mosque_type.ToString()),
                new KeyValuePair<string, string>("language_id", getLanguageId(language)),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_NEAR_BY_MOSQUE, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Unlike the other methods, this one limits the request with its own 30-second
        /// cancellation token on top of the client's timeout.
        /// </summary>
        public async Task GetPrayerTime(string date, string language, string cityId, string userId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("g_date", date),
                new KeyValuePair<string, string>("language_id", getLanguageId(language)),
                new KeyValuePair<string, string>("city_id", cityId),
                new KeyValuePair<string, string>("user_id", userId),
            };
            //making api call
            using (var timeoutSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                // The token fires after 30 seconds, well before the client's 1000-second Timeout,
                // and cancels the send. PostAsync then throws a TaskCanceledException, which is an
                // OperationCanceledException. The action is skipped, and the exception reaches
                // whoever awaits this Task.
                var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_PRAYER, new FormUrlEncodedContent(param), timeoutSource.Token).ConfigureAwait(false);
                // The callback runs inside the using block, so the token source is disposed only
                // after the callback returns.
                action(returnResult);
            }
        }

        /// <summary>
        /// Posts an empty form with no fields. It goes to the same endpoint that GetNotification
        /// uses, which sends device_id and Page instead.
        /// </summary>
        public async Task GetNotifications(Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {

            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_NOTIFICATIONS, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The page number goes out under the capitalised field name "Page". GetEvents and
        /// GetQuotes use the same spelling.
        /// </summary>
        public async Task GetNotification(String device_id, int Page, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("device_id", device_id),
                new KeyValuePair<string, string>("Page", Page.ToString()),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_NOTIFICATIONS, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The path Event/AllEventsByType is written inline rather than taken from ApiConst, so
        /// changing ApiConst values does not affect this request.
        /// </summary>
        public async Task GetEvents(int Page,string device_id ,string date_type, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("Page", Page.ToString()),
                new KeyValuePair<string, string>("device_id", device_id),
                new KeyValuePair<string, string>("date_type", date_type),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Event/AllEventsByType", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Same two fields as GetNotification, posted to Quote/AllQuotes instead.
        /// </summary>
        public async Task GetQuotes(string device_id, int Page, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("device_id", device_id),
                new KeyValuePair<string, string>("Page", Page.ToString()),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Quote/AllQuotes", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Sends only the integer id, as notification_id. It carries no device_id, unlike the list
        /// call.
        /// </summary>
        public async Task GetNotificationDetail(int NotificationId,Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("notification_id", NotificationId.ToString())
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Notification/Notification", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            // As in every method here, the response goes to the callback unread. The callback
            // decides what a non-success status means.
            action(returnResult);
        }

        /// <summary>
        /// The id is sent as event_id.
        /// </summary>
        public async Task GetEventDetail(int EventId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("event_id", EventId.ToString())
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Event/Event", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The id is sent as quote_id.
        /// </summary>
        public async Task GetQuoteDetail(int QuoteId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("quote_id", QuoteId.ToString())
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Quote/Quote", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The country_id argument goes out under the form field "country_id". GetSubCityPick
        /// sends its id argument under "city_id".
        /// </summary>
        public async Task GetCityPick(String device_id, int country_id, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("device_id", device_id),
                new KeyValuePair<string, string>("country_id", country_id.ToString()),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "City/AllCities", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Same two-field form as GetCityPick, but posted to City/City instead of City/AllCities.
        /// </summary>
        public async Task GetSubCityPick(String device_id, int city_id, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("device_id", device_id),
                new KeyValuePair<string, string>("city_id", city_id.ToString()),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "City/City", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }


        /// <summary>
        /// The coordinates are forwarded exactly as the caller's strings, so their decimal
        /// separator and precision are whatever the caller produced. lang goes out unmapped under
        /// "language".
        /// </summary>
        public async Task GetLocation(string lat, string lng, string lang, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("search_latitude", lat),
                new KeyValuePair<string, string>("search_longitude", lng),
                new KeyValuePair<string, string>("language", lang),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_LOCATION_DETECTION, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// language_id is sent exactly as passed, without getLanguageId, so callers must supply the
        /// numeric id, such as "1", not a code such as "en".
        /// </summary>
        public async Task GetPrayerType(string langauage, string userId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("language_id", langauage),
                new KeyValuePair<string, string>("user_id", userId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_PRAYER_TYPE, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The language code is mapped through getLanguageId, so "ar" is sent as "2". currentTime
        /// is forwarded as given.
        /// </summary>
        public async Task GetPrayerNextDays(string gpDate, string currentTime, string cityId, string langauage, string userId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("g_date", gpDate),
                new KeyValuePair<string, string>("current_time", currentTime),
                new KeyValuePair<string, string>("city_id", cityId),
                new KeyValuePair<string, string>("language_id", getLanguageId(langauage)),
                new KeyValuePair<string, string>("user_id", userId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_PRAYER_NEXT_DAYS, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Posts to ENDPOINT_CALENDAR_DETAIL. It sends the same four fields that GetCalendarDetail
        /// sends to ENDPOINT_CALENDAR_DETAIL_V2.
        /// </summary>
        public async Task GetAllDataACCDate(string gpDate, string cityId, string langauage, string userId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("g_date", gpDate),
                new KeyValuePair<string, string>("city_id", cityId),
                new KeyValuePair<string, string>("language_id", getLanguageId(langauage)),
                new KeyValuePair<string, string>("user_id", userId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_CALENDAR_DETAIL, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The only field is useralaram_id, the same name AddPrayerDetail and GetUpdatePrayerAlarm
        /// use for the alarm id.
        /// </summary>
        public async Task GetPrayerDelete(string userAlarmId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("useralaram_id", userAlarmId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_DELETE_USER_ALARM, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Posts to ENDPOINT_CALENDAR_DETAIL_V2 with the same fields, order and endpoint as
        /// GetCalendarDetailV2, so the two methods produce identical requests.
        /// </summary>
        public async Task GetCalendarDetail(string gpDate, string langauage, string cityId, string userId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("g_date", gpDate),
                new KeyValuePair<string, string>("language_id", getLanguageId(langauage)),
                new KeyValuePair<string, string>("city_id", cityId),
                new KeyValuePair<string, string>("user_id", userId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_CALENDAR_DETAIL_V2, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        public async Task GetCalendarDetailV2(string gpDate, string langauage, string cityId, string userId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("g_date", gpDate),
                new KeyValuePair<string, string>("language_id", getLanguageId(langauage)),
                new KeyValuePair<string, string>("city_id", cityId),
                new KeyValuePair<string, string>("user_id", userId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_CALENDAR_DETAIL_V2, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Sends just the alarm id and the sound id to ENDPOINT_UPDATE_USER_ALARM.
        /// </summary>
        public async Task GetUpdatePrayerAlarm(string userAlarmId, string soundId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("useralaram_id", userAlarmId),
                new KeyValuePair<string, string>("sound_id", soundId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_UPDATE_USER_ALARM, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// notification_status goes out as "True" or "False", and time_format as integer text, so 1
        /// becomes "1". language is the raw code, not the numeric id.
        /// </summary>
        public async Task UpdateSettings(string device_id, string device_type, bool notification_status, string language, string city_id, int time_format, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("device_id", device_id),
                new KeyValuePair<string, string>("device_type", device_type),
                new KeyValuePair<string, string>("notification_status", notification_status.ToString()),
                new KeyValuePair<string, string>("language", language),
                new KeyValuePair<string, string>("city_id", city_id),
                new KeyValuePair<string, string>("time_format", time_format.ToString()),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Device/UpdateDeviceSettings", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Like GetPrayerType, this sends laguage unconverted under language_id, so the caller has
        /// to pass the numeric id.
        /// </summary>
        public async Task GetPrayerGraph(string gdate, string laguage, string cityId, string userId, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("g_date", gdate),
                new KeyValuePair<string, string>("language_id", laguage),
                new KeyValuePair<string, string>("city_id", cityId),
                new KeyValuePair<string, string>("user_id", userId),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_PRAYER_GRAPH, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// cause and desctiption are each sent twice, under their plain and _arabic field names,
        /// with identical values. FormUrlEncodedContent keeps the list order, so action_mode is
        /// encoded between the two pairs.
        /// </summary>
        public async Task SendQuestion(string userId, string actionMode, string name, string email, string phone, string cause, string desctiption, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("user_id", userId),
                new KeyValuePair<string, string>("name", name),
                new KeyValuePair<string, string>("email_id", email),
                new KeyValuePair<string, string>("phoneno", phone),
                new KeyValuePair<string, string>("cause", cause),
                new KeyValuePair<string, string>("description", desctiption),
                new KeyValuePair<string, string>("action_mode", actionMode),
                new KeyValuePair<string, string>("cause_arabic", cause),
                new KeyValuePair<string, string>("description_arabic", desctiption),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_SEND_QUESTION, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The language code is mapped to its numeric id before it is sent alongside user_id.
        /// </summary>
        public async Task GetChatCause(string userId, string language, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("user_id", userId),
                new KeyValuePair<string, string>("language_id", getLanguageId(language)),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_ALL_QUESTION_ANSWERS, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// The id goes out under the mixed-case field name QuestionAnsId, unlike the snake_case
        /// names used elsewhere in this class.
        /// </summary>
        public async Task GetConversationList(string questionAnsId, string language, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("QuestionAnsId", questionAnsId),
                new KeyValuePair<string, string>("language_id", getLanguageId(language)),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + ApiConst.ENDPOINT_CONVERSATION_DETAIL, new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// date_type and city_id are ints converted to text. language_id is passed through
        /// unmapped, so the caller supplies the numeric id. The callback receives the raw response
        /// and reads its content itself.
        /// </summary>
        public async Task GetPrayersPDF(int date_type, int city_id, string g_date, string language_id, string device_id, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("date_type", date_type.ToString()),
                new KeyValuePair<string, string>("city_id", city_id.ToString()),
                new KeyValuePair<string, string>("g_date", g_date),
                new KeyValuePair<string, string>("language_id", language_id),
                new KeyValuePair<string, string>("device_id", device_id),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Prayer/PrayerPDF", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Same form as GetPrayersPDF, field for field, posted to Prayer/PrayerYearlyPdf.
        /// </summary>
        public async Task GetPrayersYearlyPDF(int date_type, int city_id, string g_date, string language_id, string device_id, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("date_type", date_type.ToString()),
                new KeyValuePair<string, string>("city_id", city_id.ToString()),
                new KeyValuePair<string, string>("g_date", g_date),
                new KeyValuePair<string, string>("language_id", language_id),
                new KeyValuePair<string, string>("device_id", device_id),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Prayer/PrayerYearlyPdf", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }

        /// <summary>
        /// Same form as GetPrayersPDF minus date_type, posted to Prayer/RamadhanCalendar.
        /// </summary>
        public async Task GetRamadanPDF(int city_id, string g_date, string language_id, string device_id, Action<HttpResponseMessage> action)
        {
            //defining params to send in api
            IEnumerable<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("city_id", city_id.ToString()),
                new KeyValuePair<string, string>("g_date", g_date),
                new KeyValuePair<string, string>("language_id", language_id),
                new KeyValuePair<string, string>("device_id", device_id),
            };
            //making api call
            var returnResult = await mHttpClient.PostAsync(ApiConst.TORRERIA_BASE_URL + "Prayer/RamadhanCalendar", new FormUrlEncodedContent(param)).ConfigureAwait(false);
            action(returnResult);
        }
    }
}
