// Stand-in for SQL Server's data types on the wire: TDS TYPE_INFO and values, read from RPC parameters and written to rows and output parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;

namespace SqlServerStub
{
    class TdsType
    {
        public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F, DecimalN = 0x6A, NumericN = 0x6C,
            Guid_ = 0x24, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B,
            NVarChar = 0xE7, NChar = 0xEF, VarChar = 0xA7, Char = 0xAF, VarBinary = 0xA5, Binary = 0xAD,
            NText = 0x63, Text = 0x23, Image = 0x22, Xml = 0xF1;

        static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);

        public byte Code;
        public int Len;             // byte length, or 0xFFFF for (max)
        public byte Precision, Scale;
        public byte[] Collation = DefaultCollation;

        bool Plp { get { return (Code == NVarChar || Code == VarChar || Code == VarBinary || Code == NChar || Code == Char || Code == Binary) && Len == 0xFFFF || Code == Xml; } }

        /// <summary>A SQL Server type name ("int", "decimal(18,2)", "nvarchar(50)"...) as a TDS type; null if unknown.</summary>
        public static TdsType FromName(string name, IEnumerable<object> values)
        {
            string n = name.Trim().ToLowerInvariant();
            int paren = n.IndexOf('(');
            var args = paren < 0 ? new string[0] : n.Substring(paren + 1).TrimEnd(')').Split(',');
            if (paren >= 0)
                n = n.Substring(0, paren).Trim();
            switch (n)
            {
                case "int": case "integer": return new TdsType { Code = IntN, Len = 4 };
                case "bigint": return new TdsType { Code = IntN, Len = 8 };
                case "smallint": return new TdsType { Code = IntN, Len = 2 };
                case "tinyint": return new TdsType { Code = IntN, Len = 1 };
                case "bit": case "boolean": return new TdsType { Code = BitN, Len = 1 };
                case "float": case "double": return new TdsType { Code = FltN, Len = 8 };
                case "real": return new TdsType { Code = FltN, Len = 4 };
                // Unlike SQL Server, which sends smallmoney as a 4-byte value and smalldatetime as
                // a 4-byte value, this stub types both as their 8-byte forms (money and datetime),
                // so the client sees money and datetime columns.
                case "money": case "smallmoney": return new TdsType { Code = MoneyN, Len = 8 };
                case "datetime": case "smalldatetime": return new TdsType { Code = DateTimeN, Len = 8 };
                // There is no case for "time" or "datetimeoffset", so FromName gives null for
                // them, although SQL Server has both types and WriteInfo and ReadInfo know their
                // codes.
                case "date": return new TdsType { Code = DateN };
                case "datetime2": return new TdsType { Code = DateTime2N, Scale = 7 };
                case "uniqueidentifier": return new TdsType { Code = Guid_, Len = 16 };
                case "decimal": case "numeric":
                    // Precision is always 38, and a precision given in the name is ignored, where
                    // SQL Server keeps the declared one and defaults a bare decimal to (18,0).
                    // Without a scale, the stub takes the most digits after the point among the
                    // values, capped at 10: 1.5 and 2.125 give scale 3.
                    byte scale = args.Length > 1 ? byte.Parse(args[1]) : (byte)Math.Min(10, values.Where(v => v != null).Select(DigitsAfterPoint).DefaultIfEmpty(0).Max());
                    return new TdsType { Code = DecimalN, Len = 17, Precision = 38, Scale = scale };
                case "varbinary": case "binary": case "blob": case "image":
                    return new TdsType { Code = VarBinary, Len = values.Any(v => v is byte[] b && b.Length > 8000 || v is string s && s.Length > 8000) ? 0xFFFF : 8000 };
                // Every character type, including varchar, char, text, ntext and xml, goes out as
                // nvarchar here, where SQL Server keeps each type's own code. It is nvarchar(4000)
                // unless some value runs past 4000 characters, which makes it nvarchar(max).
                case "nvarchar": case "varchar": case "nchar": case "char": case "text": case "ntext": case "xml": case "sysname":
                    return new TdsType { Code = NVarChar, Len = values.Any(v => v != null && System.Convert.ToString(v, CultureInfo.InvariantCulture).Length > 4000) ? 0xFFFF : 8000 };
            }
            return null;
        }

        static int DigitsAfterPoint(object v)
        {
            string s = System.Convert.ToString(v, CultureInfo.InvariantCulture);
            int dot = s.IndexOf('.');
            return dot < 0 || s.Contains("E") ? 0 : s.Length - dot - 1;
        }

        /// <summary>An SQLite value (long, double, string, byte[], null) as the .NET value of this type.</summary>
        public object Convert(object v)
        {
            if (v == null)
                return null;
            var inv = CultureInfo.InvariantCulture;
            switch (Code)
            {
                case IntN: return v is double d ? (long)d : System.Convert.ToInt64(v, inv);
                case BitN: return v is string s ? (s == "1" || bool.Parse(s)) : System.Convert.ToInt64(v, inv) != 0;
                case FltN: return System.Convert.ToDouble(v, inv);
                case MoneyN: case DecimalN: case NumericN:
                    return v is string ds ? decimal.Parse(ds, NumberStyles.Float, inv) : System.Convert.ToDecimal(v, inv);
                case DateTimeN: case DateN: case DateTime2N:
                    if (v is DateTime) return v;
                    if (!(v is string)) throw new FormatException();
                    return DateTime.Parse((string)v, inv, DateTimeStyles.None);
                case Guid_: return v is byte[] g ? new Guid(g) : v is Guid ? v : Guid.Parse((string)v);
                case VarBinary: case Binary: return v is byte[] ? v : Encoding.UTF8.GetBytes(System.Convert.ToString(v, inv));
                default:
                    if (v is double dbl) return dbl.ToString("R", inv);
                    if (v is byte[]) throw new InvalidCastException();
                    if (v is DateTime dt) return Database.FormatDate(dt);
                    return System.Convert.ToString(v, inv);
            }
        }

        public void WriteInfo(BinaryWriter w)
        {
            w.Write(Code);
            switch (Code)
            {
                case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: case Guid_: w.Write((byte)Len); break;
                case DecimalN: case NumericN: w.Write((byte)Len); w.Write(Precision); w.Write(Scale); break;
                case DateN: break;
                case TimeN: case DateTime2N: case DateTimeOffsetN: w.Write(Scale); break;
                case VarBinary: case Binary: w.Write((ushort)Len); break;
                case Xml: w.Write((byte)0); break;
                default: w.Write((ushort)Len); w.Write(Collation); break;
            }
        }

        public void WriteValue(BinaryWriter w, object v)
        {
            if (Plp)
            {
                if (v == null) { w.Write(ulong.MaxValue); return; }
                var data = v is byte[] b ? b : Encoding.Unicode.GetBytes((string)v);
                w.Write((ulong)data.Length);
                if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
                w.Write(0);
                return;
            }
            switch (Code)
            {
                case NVarChar: case NChar: case VarChar: case Char: case VarBinary: case Binary:
                    if (v == null) { w.Write((ushort)0xFFFF); return; }
                    var bytes = v is byte[] bb ? bb : Code == VarChar || Code == Char ? Encoding.Latin1.GetBytes((string)v) : Encoding.Unicode.GetBytes((string)v);
                    w.Write((ushort)bytes.Length); w.Write(bytes);
                    return;
            }
            if (v == null) { w.Write((byte)0); return; }
            switch (Code)
            {
                case IntN:
                    long l = System.Convert.ToInt64(v);
                    w.Write((byte)Len);
                    if (Len == 1) w.Write((byte)l); else if (Len == 2) w.Write((short)l); else if (Len == 4) w.Write((int)l); else w.Write(l);
                    break;
                case BitN: w.Write((byte)1); w.Write((byte)(System.Convert.ToBoolean(v) ? 1 : 0)); break;
                case FltN:
                    w.Write((byte)Len);
                    if (Len == 4) w.Write((float)System.Convert.ToDouble(v)); else w.Write(System.Convert.ToDouble(v));
                    break;
                case MoneyN:
                    long units = (long)Math.Round(System.Convert.ToDecimal(v) * 10000m);
                    w.Write((byte)Len);
                    if (Len == 4) w.Write((int)units); else { w.Write((int)(units >> 32)); w.Write((uint)units); }
                    break;
                case DateTimeN:
                    var t = (DateTime)v;
                    w.Write((byte)Len);
                    if (Len == 4) { w.Write((ushort)(t.Date - Epoch1900).Days); w.Write((ushort)t.TimeOfDay.TotalMinutes); break; }
                    int days = (t.Date - Epoch1900).Days;
                    long ticks = (long)Math.Round(t.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    w.Write(days); w.Write((uint)ticks);
                    break;
                case DateN: w.Write((byte)3); WriteDays(w, (DateTime)v); break;
                case DateTime2N:
                    var dt2 = (DateTime)v;
                    int tlen = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                    w.Write((byte)(tlen + 3));
                    long units2 = dt2.TimeOfDay.Ticks / (long)Math.Pow(10, 7 - Scale);
                    w.Write(BitConverter.GetBytes(units2), 0, tlen);
                    WriteDays(w, dt2);
                    break;
                case Guid_: w.Write((byte)16); w.Write(((Guid)v).ToByteArray()); break;
                case DecimalN: case NumericN:
                    decimal m = Math.Round(System.Convert.ToDecimal(v), Scale);
                    int[] bits = decimal.GetBits(m);
                    var mag = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    int s = (bits[3] >> 16) & 0xFF;
                    mag = s <= Scale ? mag * BigInteger.Pow(10, Scale - s) : mag / BigInteger.Pow(10, s - Scale);
                    var raw = mag.ToByteArray(isUnsigned: true);
                    w.Write((byte)17); w.Write((byte)(m < 0 ? 0 : 1));
                    w.Write(raw, 0, Math.Min(raw.Length, 16));
                    for (int i = raw.Length; i < 16; i++) w.Write((byte)0);
                    break;
                // WriteValue has no case for time or datetimeoffset and throws for them, and for
                // non-max text, ntext and image as well, although SQL Server can return all of
                // these.
                default: throw new SqlError("Type 0x" + Code.ToString("X2") + " cannot be returned.");
            }
        }

        static void WriteDays(BinaryWriter w, DateTime t)
        {
            int d = (t.Date - DateTime.MinValue).Days;
            w.Write((byte)d); w.Write((byte)(d >> 8)); w.Write((byte)(d >> 16));
        }

        public static TdsType ReadInfo(BinaryReader r)
        {
            var t = new TdsType { Code = r.ReadByte() };
            switch (t.Code)
            {
                // Fixed-length types, read as their nullable forms.
                case 0x30: t.Code = IntN; t.Len = 1; t.Fixed = true; break;
                case 0x34: t.Code = IntN; t.Len = 2; t.Fixed = true; break;
                case 0x38: t.Code = IntN; t.Len = 4; t.Fixed = true; break;
                case 0x7F: t.Code = IntN; t.Len = 8; t.Fixed = true; break;
                case 0x32: t.Code = BitN; t.Len = 1; t.Fixed = true; break;
                case 0x3B: t.Code = FltN; t.Len = 4; t.Fixed = true; break;
                case 0x3E: t.Code = FltN; t.Len = 8; t.Fixed = true; break;
                case 0x3C: t.Code = MoneyN; t.Len = 8; t.Fixed = true; break;
                case 0x7A: t.Code = MoneyN; t.Len = 4; t.Fixed = true; break;
                case 0x3D: t.Code = DateTimeN; t.Len = 8; t.Fixed = true; break;
                case 0x3A: t.Code = DateTimeN; t.Len = 4; t.Fixed = true; break;
                case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: case Guid_: t.Len = r.ReadByte(); break;
                case DecimalN: case NumericN: t.Len = r.ReadByte(); t.Precision = r.ReadByte(); t.Scale = r.ReadByte(); break;
                case DateN: break;
                case TimeN: case DateTime2N: case DateTimeOffsetN: t.Scale = r.ReadByte(); break;
                case VarBinary: case Binary: t.Len = r.ReadUInt16(); break;
                case NVarChar: case NChar: case VarChar: case Char: t.Len = r.ReadUInt16(); t.Collation = r.ReadBytes(5); break;
                case NText: case Text: t.Len = r.ReadInt32(); t.Collation = r.ReadBytes(5); break;
                case Image: t.Len = r.ReadInt32(); break;
                case Xml:
                    if (r.ReadByte() != 0) { r.ReadBytes(r.ReadByte() * 2); r.ReadBytes(r.ReadByte() * 2); r.ReadBytes(r.ReadUInt16() * 2); }
                    break;
                default: throw new SqlError("Parameter type 0x" + t.Code.ToString("X2") + " is not supported here.");
            }
            return t;
        }

        public bool Fixed;

        public object ReadValue(BinaryReader r)
        {
            if (Plp)
            {
                ulong total = r.ReadUInt64();
                if (total == ulong.MaxValue) return null;
                var ms = new MemoryStream();
                for (int chunk; (chunk = r.ReadInt32()) != 0;) ms.Write(r.ReadBytes(chunk), 0, chunk);
                return Code == VarBinary || Code == Binary ? (object)ms.ToArray() : Decode(ms.ToArray());
            }
            switch (Code)
            {
                case NVarChar: case NChar: case VarChar: case Char: case VarBinary: case Binary:
                    int len = r.ReadUInt16();
                    if (len == 0xFFFF) return null;
                    var b = r.ReadBytes(len);
                    return Code == VarBinary || Code == Binary ? (object)b : Decode(b);
                case NText: case Text: case Image:
                    int tl = r.ReadInt32();
                    if (tl == -1) return null;
                    var tb = r.ReadBytes(tl);
                    return Code == Image ? (object)tb : Decode(tb);
            }
            int n = Fixed ? Len : r.ReadByte();
            if (n == 0) return null;
            switch (Code)
            {
                case IntN: return n == 1 ? r.ReadByte() : n == 2 ? r.ReadInt16() : n == 4 ? (long)r.ReadInt32() : r.ReadInt64();
                case BitN: return r.ReadByte() != 0;
                case FltN: return n == 4 ? (double)r.ReadSingle() : r.ReadDouble();
                case MoneyN: return n == 4 ? r.ReadInt32() / 10000m : (((long)r.ReadInt32() << 32) | r.ReadUInt32()) / 10000m;
                case DateTimeN:
                    if (n == 4) return Epoch1900.AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16());
                    return Epoch1900.AddDays(r.ReadInt32()).AddTicks((long)Math.Round(r.ReadUInt32() * (double)TimeSpan.TicksPerSecond / 300 / 10000) * 10000);
                case Guid_: return new Guid(r.ReadBytes(16));
                case DecimalN: case NumericN:
                    bool positive = r.ReadByte() == 1;
                    var mag = new BigInteger(r.ReadBytes(n - 1), isUnsigned: true);
                    decimal m = (decimal)mag / (decimal)BigInteger.Pow(10, Scale);
                    return positive ? m : -m;
                case DateN: return ReadDays(r);
                case TimeN: case DateTime2N: case DateTimeOffsetN:
                    int tlen = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                    var tb = new byte[8];
                    Array.Copy(r.ReadBytes(tlen), tb, tlen);
                    var time = TimeSpan.FromTicks(BitConverter.ToInt64(tb, 0) * (long)Math.Pow(10, 7 - Scale));
                    // SqlClient gives a TimeSpan for time and a DateTimeOffset for datetimeoffset,
                    // but this stub gives a "c"-format string for time. For datetimeoffset it
                    // gives a DateTime at the sender's offset, with the offset itself dropped.
                    if (Code == TimeN) return time.ToString("c");
                    var date = ReadDays(r).Add(time);
                    if (Code == DateTimeOffsetN) return new DateTimeOffset(date, TimeSpan.Zero).AddMinutes(r.ReadInt16()).DateTime;
                    return date;
            }
            r.ReadBytes(n);
            return null;
        }

        static DateTime ReadDays(BinaryReader r)
        {
            var b = r.ReadBytes(3);
            return DateTime.MinValue.AddDays(b[0] | b[1] << 8 | b[2] << 16);
        }

        string Decode(byte[] b)
        {
            return Code == VarChar || Code == Char || Code == Text ? Encoding.Latin1.GetString(b) : Encoding.Unicode.GetString(b);
        }

        /// <summary>The type to echo in RETURNVALUE for an output parameter the client typed so.</summary>
        public TdsType ForOutput()
        {
            if (Code == NText || Code == Text || Code == Xml) return new TdsType { Code = NVarChar, Len = 0xFFFF };
            if (Code == Image) return new TdsType { Code = VarBinary, Len = 0xFFFF };
            return this;
        }
    }
}
