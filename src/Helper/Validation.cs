using System;
using System.Linq;

namespace Melvavel.Helper
{
    public static class Validation
    {
        /// <summary>
        /// Determines whether txt is valid email.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is valid email the specified single; otherwise, <c>false</c>.
        /// </returns>
        /// <param name='single'>
        /// If set to <c>true</c> single.
        /// </param>
        public static bool IsEmailVaild(this string emailList, bool single)
        {
            bool isValid = true;
            string[] list = emailList.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            // No entry at all fails, and several entries fail when single is set, but each entry
            // is still checked.
            if (list.Count() == 0 || single && list.Count() > 1)
            {
                isValid = false;
            }

            foreach (string email in list)
            {
                if (email.Contains("@") && email.Split(new char[] { '@' }).Length == 2)
                {
                    int index = email.IndexOf('@');

                    string account = email.Substring(0, index);
                    string domain = email.Substring(index);

                    if (account.Length > 0 && domain.Length > 3)
                    {
                        // domain keeps the '@', so its first character is domain[1].
                        if (domain.Contains(".") && domain[domain.Length - 1] != '.' && domain[1] != '.')
                        {
                            continue;
                        }
                    }
                }
                isValid = false;
            }
            return isValid;
        }
    }
}
