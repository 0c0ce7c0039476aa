/*
 * Maps SQL Anywhere provider column types to the CLR types that hold their values. A static lookup
 * table is read by a single method. Unmapped types fall back to object, so a lookup always returns
 * a type and never throws.
 */
using Sap.Data.SQLAnywhere;
using System.Collections.Generic;

namespace King.Connector.Common.DataAccess;

public static class SqlAnywhereTypeResolver
{
    /// <summary>
    /// Several database types share one CLR type. Char, VarChar, Xml and the other text types all
    /// map to string, and Decimal, Numeric, Money and SmallMoney map to decimal. The bit-string
    /// types VarBit and LongVarbit map to string. UniqueIdentifier maps to Guid, while
    /// UniqueIdentifierStr maps to string. The unsigned integer types map to the matching unsigned
    /// CLR types.
    /// </summary>
    private static readonly Dictionary<SADbType, System.Type> _clrTypes = new()
    {
        {SADbType.BigInt,           typeof(long) },
        {SADbType.Binary,           typeof(byte[]) },
        {SADbType.Bit,              typeof(bool) },
        {SADbType.Char,             typeof(string) },
        {SADbType.Date,             typeof(System.DateTime) },
        {SADbType.DateTime,         typeof(System.DateTime) },
        {SADbType.DateTimeOffset,   typeof(System.DateTimeOffset) },
        {SADbType.Decimal,          typeof(decimal) },
        {SADbType.Double,           typeof(double) },
        {SADbType.Float,            typeof(float) },
        {SADbType.Image,            typeof(byte[]) },
        {SADbType.Integer,          typeof(int) },
        {SADbType.LongBinary,       typeof(byte[]) },
        {SADbType.LongNVarchar,     typeof(string) },
        {SADbType.LongVarbit,       typeof(string) },
        {SADbType.LongVarchar,      typeof(string) },
        {SADbType.Money,            typeof(decimal) },
        {SADbType.NChar,            typeof(string) },
        {SADbType.NText,            typeof(string) },
        {SADbType.Numeric,          typeof(decimal) },
        {SADbType.NVarChar,         typeof(string) },
        {SADbType.Real,             typeof(float) },
        {SADbType.SmallDateTime,    typeof(System.DateTime) },
        {SADbType.SmallInt,         typeof(short) },
        {SADbType.SmallMoney,       typeof(decimal) },
        {SADbType.SysName,          typeof(string) },
        {SADbType.Text,             typeof(string) },
        {SADbType.Time,             typeof(System.TimeSpan) },
        {SADbType.TimeStamp,        typeof(System.DateTime) },
        {SADbType.TimeStampWithTimeZone, typeof(System.DateTimeOffset) },
        {SADbType.TinyInt,          typeof(byte) },
        {SADbType.UniqueIdentifier, typeof(System.Guid) },
        {SADbType.UniqueIdentifierStr, typeof(string) },
        {SADbType.UnsignedBigInt,   typeof(ulong) },
        {SADbType.UnsignedInt,      typeof(uint) },
        {SADbType.UnsignedSmallInt, typeof(ushort) },
        {SADbType.VarBinary,        typeof(byte[]) },
        {SADbType.VarBit,           typeof(string) },
        {SADbType.VarChar,          typeof(string) },
        {SADbType.Xml,              typeof(string) },

    };
    /// <summary>
    /// Does a single table lookup. For example, BigInt yields long, while any SADbType value
    /// missing from the table yields typeof(object) instead of an exception.
    /// </summary>
    public static System.Type GetClrType(SADbType dbType) =>
         _clrTypes.TryGetValue(dbType, out var type) ? type : typeof(object);
}
