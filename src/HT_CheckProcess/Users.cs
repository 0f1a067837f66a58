/*
 * Holds one process-wide dictionary of User values, created on the first GetInstance call and
 * shared by every later caller. Because User is a struct, an entry read out of the dictionary is a
 * copy.
 */
using System;
using System.Collections.Generic;

namespace HT_CheckProcess
{
    public class Users
    {
        private static Dictionary<String, User> UserList;
        public static Dictionary<String, User> GetInstance()
        {   
            if (UserList == null)
                UserList = new Dictionary<string, User>();
            return UserList;
        }

        public struct User
        {
            public String Uid { get; set; }
            public String Name { get; set; }
            public String Password { get; set; }
            public String Permission { get; set; }
        }
    }
}
