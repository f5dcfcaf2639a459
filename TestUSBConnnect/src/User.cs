namespace TestUSBConnnect
{
    /// <summary>
    /// Plain holder for the logged-in user; values are stored as given, with no checks.
    /// </summary>
    class User
    {
        string _name;
        string _session;
        string _rolecod;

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

        public string Rolecod
        {
            get { return _rolecod; }
            set { _rolecod = value; }
        }

        /// <summary>
        /// The parameter is named rolecode, but it is stored through the Rolecod property.
        /// </summary>
        public User(string name, string session, string rolecode)
        {
            this.Name = name;
            this.Session = session;
            this.Rolecod = rolecode;
        }

    }


}
