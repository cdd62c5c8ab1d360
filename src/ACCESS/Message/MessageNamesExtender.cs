/*
 * Turns MessageName enum values into their declared names by building an int-to-name table from
 * the enum on first use and reusing it for every later conversion.
 */
using System;
using System.Collections.Generic;

namespace ACCESS.Message
{
    public static class MessageNamesExtender
    {
        private static bool _init;
        private static Dictionary<int, string> _strings = new Dictionary<int, string>();

        private static void ProcessNames()
        {
            _strings = new Dictionary<int, string>();
            string[] names = Enum.GetNames(typeof (MessageName));

            for (int i = 0, iMax = names.Length; i < iMax; i++)
            {
                int messageNameAsInt = (int) Enum.Parse(typeof (MessageName), names[i]);

                // When several names share one number, only the first name met in the GetNames
                // order is kept.
                if (!_strings.ContainsKey(messageNameAsInt))
                {
                    _strings.Add(messageNameAsInt, names[i]);
                }
            }

            _init = true;
        }

        public static string ConvertToString(this MessageName name)
        {
            if (!_init)
                ProcessNames();

            // A value that is not defined in the enum is missing from the table, so this indexer
            // throws KeyNotFoundException.
            return _strings[(int) name];
        }
    }
}
