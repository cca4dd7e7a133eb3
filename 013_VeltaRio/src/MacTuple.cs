namespace VeltaRio
{
    /// <summary>
    /// A network adapter offered for the licence server: name, MAC address and whether the MAC can be used.
    /// </summary>
    public class MacTuple
    {
        public MacTuple(string adapterName, string macAddress, bool valid)
        {
            AdapterName = adapterName;
            MacAddress = macAddress;
            Valid = valid;
        }

        public string AdapterName { get; }

        public string MacAddress { get; }

        public bool Valid { get; }
    }
}
