/*
 * Holds a user's name, session and role code as three settable strings, which the single
 * constructor fills in through the properties.
 */
namespace TestUSBConnnect
{
    class User
    {
        string _name;
        string _session;
        string _roleCode;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Session
        {
            get { return _session; }
            set { _session = value; }
        }

        public string RoleCode
        {
            get { return _roleCode; }
            set { _roleCode = value; }
        }

        /// <summary>
        /// Each argument, null included, is stored as given, since neither the constructor nor the
        /// setters check values.
        /// </summary>
        public User(string name, string session, string roleCode)
        {
            this.Name = name;
            this.Session = session;
            this.RoleCode = roleCode;
        }

    }


}
