namespace VelriVan.Enums
{
    /// <summary>
    /// Keys selecting one of three diameter values; members keep their declared order as values 0
    /// to 2.
    /// </summary>
    public enum DiameterKey
    {
        // 021 names the three columns too. ToString must give the D-name the bolt service reads: names of one value
        // are kept in declaration order and ToString finds the 2nd of value 0 (of 4) and the 1st of values 1 and 2 (of 3).
        // M16 is 021's default key: the close hole (17 mm for M16, BoltedJointSettings.DefaultHoleDiameter).
        ClearanceHolesISO2016Close,
        D1 = ClearanceHolesISO2016Close,
        D2,
        D3,
        ClearanceHolesISO2016Medium = D2, ClearanceHolesISO2016Loose = D3,
        Function = D1, Manu = D2, DIN = D3,
        M16 = D1
    }
}
