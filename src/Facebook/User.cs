/*
 * Holds profile fields for a user and builds relative picture paths and one-line text summaries
 * from them. MyUser adds email, timezone and verification fields and prints them after the shared
 * ones. Both summaries fill a fixed format string positionally, so field order in the format and
 * in the argument list must match.
 */
using System;

namespace Facebook
{
	public class User
	{
        private const string format = "User Id: {0}, Name: {1}, FirstName: {2}, LastName: {3}, Link: {4}, Username: {5}, Gender: {6}, Locale: {7}, UpdatedTime: {8}";
        private const string format_Picture = "/picture";
        private const string format_PictureWithType = "/picture?type={0}";
        private const string format_PictureWithSize = "/picture?width={0}&height={1}";
		
		
		public string Id = string.Empty;
		public string Name = string.Empty;
		public string FirstName = string.Empty;
        public string LastName = string.Empty;
        public string Link = string.Empty;
        public string Username = string.Empty;
        public string Gender = string.Empty;
        public string Locale = string.Empty;
		public string UpdatedTime = string.Empty;
		
        public User()
        {
			
        }
		
        public string PictureLink(PictureType type)
        {
            // The enum member's name is lowercased and used as the type query value; this path
            // carries no user id, so a caller must prefix it.
            return string.Format(format_PictureWithType, type.ToString().ToLower());
        }

        public string PictureLink(int width, int height)
        {
            // Numbers are inserted unchecked, e.g. 50 and 80 give "/picture?width=50&height=80";
            // zero or negative sizes pass through as written.
            return string.Format(format_PictureWithSize, width, height);
        }

        public override string ToString()
        {
            // Fields start as empty strings, so unset values print as nothing rather than failing.
            return string.Format(format, Id, Name, FirstName, LastName, Link, Username, Gender, Locale, UpdatedTime);
        }
	}
	
	public class MyUser : User
	{
        /// <summary>
        /// Indices 0 to 8 mirror the base format; 9 to 11 take the extra fields.
        /// </summary>
        private const string format = "MyUser Id: {0}, Name: {1}, FirstName: {2}, LastName: {3}, Link: {4}, Username: {5}, Gender: {6}, Locale: {7}, UpdatedTime: {8}, Email: {9}, Timezone: {10}, Verified: {11}";

        /// <summary>
        /// Email and Timezone have no initializer and start null; string.Format prints null as
        /// empty text.
        /// </summary>
        public string Email;
        public string Timezone;
        public bool Verified;

        public MyUser()
        {

        }

        public override string ToString()
        {
            // Verified prints as "True" or "False".
            return string.Format(format, Id, Name, FirstName, LastName, Link, Username, Gender, Locale, UpdatedTime, Email, Timezone, Verified);
        }
	}
}
