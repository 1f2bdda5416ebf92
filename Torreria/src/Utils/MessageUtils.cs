/*
 * Holds fixed user-facing message strings as compile-time constants, with Arabic versions of a few
 * of them.
 */
using System;

namespace Torreria.Utils
{
    /// <summary>
    /// Holds only constants, which are read through the type name, so no instance is ever needed.
    /// </summary>
    public class MessageUtils
    {
        public MessageUtils()
        {
        }

        //messages
        public const String SOMETHING_WENT_WRONG = "Something went wrong";
        public const String INTERNET_CONNECTION = "Please check your internet connection.";
        /// <summary>
        /// The _AR constants hold Arabic text. Only these three have Arabic versions here.
        /// </summary>
        public const String INTERNET_CONNECTION_AR = "الرجاء التحقق من اتصال الانترنت الخاص بك.";
        public const String CHECK_GPS_CONNECTION = "Please check GPS connection.";
        public const String ALERT_AR = "تنبيه";
        public const String OKEY_AR = "موافق";
    

        public const String VALID = "Valid";
        public const String ENTER_EMAIL = "Please enter email address.";
        public const String ENTER_VALID_EMAIL = "Please enter valid email address.";
        public const String ENTER_NAME = "Please enter name.";
        public const String ENTER_3_CHARACTER_NAME = "Name must contain 3 characters.";
        public const String ENTER_32_CHARACTER_NAME = "Name contains maximum 32 characters.";
        public const String ENTER_10_DIGIT_PHONE = "Phone number must contain 10 digits.";
        /// <summary>
        /// Ends with a space, so text appended to it reads on: "Please enter " + "phone" gives
        /// "Please enter phone".
        /// </summary>
        public const String MESSAGE_CANNOT_BLANK = "Please enter ";
    }
}
