// Stand-in for SAP's SQL Anywhere ADO.NET provider (Sap.Data.SQLAnywhere), which no package
// registry here serves: only the SADbType members that SqlAnywhereTypeResolver names.
namespace Sap.Data.SQLAnywhere
{
    public enum SADbType
    {
        BigInt,
        Binary,
        Bit,
        Char,
        Date,
        DateTime,
        DateTimeOffset,
        Decimal,
        Double,
        Float,
        Image,
        Integer,
        LongBinary,
        LongNVarchar,
        LongVarbit,
        LongVarchar,
        Money,
        NChar,
        NText,
        Numeric,
        NVarChar,
        Real,
        SmallDateTime,
        SmallInt,
        SmallMoney,
        SysName,
        Text,
        Time,
        TimeStamp,
        TimeStampWithTimeZone,
        TinyInt,
        UniqueIdentifier,
        UniqueIdentifierStr,
        UnsignedBigInt,
        UnsignedInt,
        UnsignedSmallInt,
        VarBinary,
        VarBit,
        VarChar,
        Xml
    }
}
