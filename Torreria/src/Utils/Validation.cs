/*
 * Checks user input fields. Most helpers return the literal "Valid" on success and an English
 * error message otherwise, so callers compare the result against that string.
 */
using System;
using System.Text.RegularExpressions;

namespace Torreria.Utils
{
    public class Validation
    {
        public Validation()
        {
        }

        /// <summary>
        /// True when Input contains at least one digit anywhere, so "ab1" passes; the digit class
        /// also matches non-ASCII digits such as Arabic-Indic ones.
        /// </summary>
        public bool IsValidaNumber(string Input)
        {
            Regex reg = new Regex("[\\d]");
            bool IsValid = false;
            if (reg.IsMatch(Input))
            {

                return true;

            }

            return IsValid;

        }

        public static string EMAIL_PATTERN = "[A-Z0-9a-z]+([._%+-]{1}[A-Z0-9a-z]+)*@[A-Za-z0-9]+(\\.[A-Za-z0-9]+)*(\\.[A-Za-z]{2,})$";

        public static String ValidateEmailAddress(String email)
        {
            String strError = "";

            // A null or empty email returns "Valid", so the field counts as optional.
            if (!string.IsNullOrEmpty(email) && (!emailValidator(email)))
            {
                strError = "Please enter valid email address.";
                return strError;
            }
            else
            {
                return "Valid";
            }
        }

        public static bool emailValidator(String email)
        {
            Regex reg = new Regex(EMAIL_PATTERN);
            if (reg.IsMatch(email))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Null or empty input is reported first; after that, lengths 3 to 32 inclusive pass, so
        /// "Al" fails and so does a 33-character name.
        /// </summary>
        public static string validateName(string name)
        { 
            String strError = "";
            if (string.IsNullOrEmpty(name))
            {
                strError = "Please enter name.";
                return strError;
            }
            else if (name.Length < 3)
            {
                strError = "Name must contain 3 characters.";
                return strError;
            }
            else if (name.Length > 32)
            {
                strError = "Name contains maximum 32 characters.";
                return strError;
            }
            else
            {
                return "Valid";
            }
        }

        public static string validatePhone(string phone)
        {
            String strError = "";
            // Only the length is checked: empty passes as optional, "12345" fails, and any text of
            // ten or more characters passes, digits or not.
            if (!string.IsNullOrEmpty(phone) && phone.Length < 10)
            {
                strError = "Phone number must contain 10 digits.";
                return strError;
            }
            else
            {
                return "Valid";
            }
        }

        public static string validateBlankData(string FieldValue, string concatMessgae)
        {
            String strError = "";
            // With concatMessgae set to "city", the message is "Please enter city."
            if (string.IsNullOrEmpty(FieldValue))
            {
                strError = "Please enter " + concatMessgae + ".";
                return strError;
            }
            else
            {
                return "Valid";
            }
        }
    }
}
