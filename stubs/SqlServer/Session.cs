// Stand-in for a SQL Server client connection: the TDS 7.4 messages that Mono's System.Data.SqlClient sends, answered from the Database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStub
{
    class Session
    {
        const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, TransactionManager = 0x0E, Reply = 0x04, BulkLoad = 0x07;
        const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;
        const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;
        const int OutPacketSize = 4096;

        static readonly Dictionary<int, string> ProcIds = new Dictionary<int, string> { { 10, "sp_executesql" } };
        static int _transactions, _sessions;

        readonly TcpClient _client;
        readonly NetworkStream _stream;
        readonly Database _db;
        string _database = "master", _login = "";
        readonly Stack<string> _openTransactions = new Stack<string>();
        string _bulkTable;

        public readonly int Id = System.Threading.Interlocked.Increment(ref _sessions);
        public string Login { get { return _login; } }
        public int TranCount { get { return _openTransactions.Count; } }

        public Session(TcpClient client, Database db)
        {
            _client = client;
            _stream = client.GetStream();
            _db = db;
        }

        public void Run()
        {
            try
            {
                byte type, status;
                byte[] message;
                while ((message = ReadMessage(out type, out status)) != null)
                {
                    var w = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    if ((status & 0x18) != 0)
                    {
                        // A pooled connection taken again is reset: its #temp tables go.
                        _db.DropTemp(this);
                        EnvChange(w, 18, new byte[0], new byte[0]);
                    }
                    switch (type)
                    {
                        case PreLogin: WritePreLogin(w); break;
                        case Login7: WriteLogin(w, message); break;
                        case SqlBatch: Batch(w, message); break;
                        case Rpc: RpcCalls(w, message); break;
                        case BulkLoad: BulkRows(w, message); break;
                        case TransactionManager: TransactionRequest(w, message); break;
                        case Attention: Done(w, TokDone, DoneAttn, 0); break;
                        default: Error(w, "Unsupported TDS message type 0x" + type.ToString("X2"), 50000); Done(w, TokDone, DoneError, 0); break;
                    }
                    Send(((MemoryStream)w.BaseStream).ToArray());
                }
            }
            catch (IOException) { }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
            finally
            {
                while (_openTransactions.Count > 0)
                    _db.Transaction("rollback", _openTransactions.Pop());
                _db.DropTemp(this);
                _client.Close();
            }
        }

        byte[] ReadMessage(out byte type, out byte status)
        {
            var body = new MemoryStream();
            type = status = 0;
            var header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadExactly(header, 8))
                    return null;
                if (first) { type = header[0]; status = header[1]; first = false; }
                int length = header[2] << 8 | header[3];
                var payload = new byte[length - 8];
                if (!ReadExactly(payload, payload.Length))
                    return null;
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0)
                    return body.ToArray();
            }
        }

        bool ReadExactly(byte[] buffer, int count)
        {
            for (int at = 0, n; at < count; at += n)
                if ((n = _stream.Read(buffer, at, count - at)) == 0)
                    return false;
            return true;
        }

        void Send(byte[] data)
        {
            int at = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(OutPacketSize - 8, data.Length - at);
                bool last = at + chunk >= data.Length;
                var packet = new byte[chunk + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((chunk + 8) >> 8);
                packet[3] = (byte)(chunk + 8);
                packet[6] = packetId++;
                Array.Copy(data, at, packet, 8, chunk);
                _stream.Write(packet, 0, packet.Length);
                at += chunk;
            } while (at < data.Length);
        }

        // PRELOGIN: version 11.0, encryption not supported, instance matches, no MARS.
        static void WritePreLogin(BinaryWriter w)
        {
            byte[][] options = { new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokens = { 0, 1, 2, 4 };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Write(tokens[i]);
                w.Write((byte)(offset >> 8)); w.Write((byte)offset);
                w.Write((byte)0); w.Write((byte)options[i].Length);
                offset += options[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (var o in options) w.Write(o);
        }

        // LOGIN7: any SQL login is accepted; the Initial Catalog is kept.
        void WriteLogin(BinaryWriter w, byte[] m)
        {
            int dbOffset = BitConverter.ToUInt16(m, 68), dbLength = BitConverter.ToUInt16(m, 70);
            if (dbLength > 0)
                _database = Encoding.Unicode.GetString(m, dbOffset, dbLength * 2);
            _login = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 40), BitConverter.ToUInt16(m, 42) * 2);
            int packetSize = BitConverter.ToInt32(m, 8);
            EnvChange(w, 1, BVarChar(_database), BVarChar("master"));
            EnvChange(w, 7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[0]);
            var ack = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            ack.Write((byte)1);
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.Write(BVarChar("Microsoft SQL Server"));
            ack.Write(new byte[] { 11, 0, 0x0C, 0x38 });
            Token(w, 0xAD, ((MemoryStream)ack.BaseStream).ToArray());
            EnvChange(w, 4, BVarChar(packetSize.ToString()), BVarChar("4096"));
            Done(w, TokDone, 0, 0);
        }

        static int SkipAllHeaders(byte[] m)
        {
            return m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;
        }

        void Batch(BinaryWriter w, byte[] m)
        {
            int start = SkipAllHeaders(m);
            string sql = Encoding.Unicode.GetString(m, start, m.Length - start);
            try
            {
                // SqlBulkCopy: "insert bulk [T] ([c] type, ...)" announces the rows that come in the next BulkLoad message.
                var bulk = System.Text.RegularExpressions.Regex.Match(sql, @"^\s*insert\s+bulk\s+([^\s(]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (bulk.Success)
                {
                    _bulkTable = bulk.Groups[1].Value;
                    Done(w, TokDone, 0, 0);
                    return;
                }
                var results = _db.ExecText(sql, new List<Param>(), this).Where(r => !Database.IsOutputs(r)).ToList();
                if (results.Count == 0)
                    Done(w, TokDone, 0, 0);
                for (int i = 0; i < results.Count; i++)
                {
                    WriteResult(w, results[i]);
                    Done(w, TokDone, (ushort)(DoneCount | (i < results.Count - 1 ? DoneMore : 0)), results[i].Count, results[i].Columns != null);
                }
            }
            catch (Exception ex) when (ex is SqlError || ex is Microsoft.Data.Sqlite.SqliteException)
            {
                Error(w, ex.Message, (ex as SqlError)?.Number ?? 50000, "", ex as SqlError);
                Done(w, TokDone, DoneError, 0);
            }
        }

        void RpcCalls(BinaryWriter w, byte[] m)
        {
            var r = new BinaryReader(new MemoryStream(m), Encoding.Unicode);
            r.BaseStream.Position = SkipAllHeaders(m);
            while (r.BaseStream.Position < m.Length)
            {
                string name = "";
                var ps = new List<Param>();
                bool more = false;
                try
                {
                    int nameLength = r.ReadUInt16();
                    name = nameLength == 0xFFFF ? ProcName(r.ReadUInt16()) : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
                    r.ReadUInt16();
                    while (r.BaseStream.Position < m.Length)
                    {
                        byte next = r.ReadByte();
                        if (next == 0xFF || next == 0x80) { more = r.BaseStream.Position < m.Length; break; }
                        string pname = Encoding.Unicode.GetString(r.ReadBytes(next * 2));
                        byte flags = r.ReadByte();
                        var type = TdsType.ReadInfo(r);
                        ps.Add(new Param { Name = pname.StartsWith("@") ? pname : "@" + pname, IsOutput = (flags & 1) != 0, Type = type, Value = type.ReadValue(r) });
                    }
                }
                catch (SqlError ex)
                {
                    // The rest of this request cannot be read past an unknown type.
                    Error(w, ex.Message, ex.Number, name);
                    Done(w, TokDoneProc, DoneError, 0);
                    return;
                }
                Call(w, name, ps, more);
            }
        }

        static string ProcName(int id)
        {
            string name;
            if (!ProcIds.TryGetValue(id, out name))
                throw new SqlError("System procedure id " + id + " is not supported here.");
            return name;
        }

        void Call(BinaryWriter w, string name, List<Param> ps, bool more)
        {
            try
            {
                List<StatementResult> results;
                if (Database.ProcName(name).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    results = _db.ExecText((string)ps[0].Value, ps.Skip(2).ToList(), this);
                else
                    results = _db.ExecProc(name, ps, this);
                int status = 0;
                var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var res in results)
                {
                    if (Database.IsOutputs(res))
                    {
                        if (res.Rows.Count > 0)
                            for (int i = 0; i < res.Columns.Count; i++)
                            {
                                // "@RETURN_VALUE" is the return status unless the client sent an output parameter of that name (sp_executesql).
                                if (res.Columns[i].Name.Equals("@RETURN_VALUE", StringComparison.OrdinalIgnoreCase) && !ps.Any(p => p.IsOutput && p.Name.Equals(res.Columns[i].Name, StringComparison.OrdinalIgnoreCase)))
                                    status = Convert.ToInt32(res.Rows[0][i]);
                                else
                                    outputs[res.Columns[i].Name] = res.Rows[0][i];
                            }
                        continue;
                    }
                    WriteResult(w, res);
                    Done(w, TokDoneInProc, (ushort)(DoneMore | DoneCount), res.Count, res.Columns != null);
                }
                w.Write((byte)0x79);
                w.Write(status);
                for (int i = 0; i < ps.Count; i++)
                {
                    if (!ps[i].IsOutput)
                        continue;
                    object v;
                    var type = ps[i].Type.ForOutput();
                    v = outputs.TryGetValue(ps[i].Name, out v) ? type.Convert(v) : ps[i].Value;
                    w.Write((byte)0xAC);
                    w.Write((ushort)i);
                    w.Write(BVarChar(ps[i].Name));
                    w.Write((byte)1);
                    w.Write(0);
                    w.Write((ushort)0);
                    type.WriteInfo(w);
                    type.WriteValue(w, v);
                }
                Done(w, TokDoneProc, (ushort)(more ? DoneMore : 0), 0);
            }
            catch (Exception ex) when (ex is SqlError || ex is Microsoft.Data.Sqlite.SqliteException || ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                Error(w, ex.Message, (ex as SqlError)?.Number ?? 50000, Database.ProcName(name), ex as SqlError);
                Done(w, TokDoneProc, (ushort)(DoneError | (more ? DoneMore : 0)), 0);
            }
        }

        // BULK LOAD: COLMETADATA, ROWs and DONE for the table of the last "insert bulk"; answered with DONE and the count.
        void BulkRows(BinaryWriter w, byte[] m)
        {
            var r = new BinaryReader(new MemoryStream(m), Encoding.Unicode);
            try
            {
                if (_bulkTable == null || r.ReadByte() != 0x81)
                    throw new SqlError("Bulk load data without insert bulk.");
                var columns = new List<Column>();
                for (int n = r.ReadUInt16(), i = 0; i < n; i++)
                {
                    r.ReadUInt32();
                    r.ReadUInt16();
                    var type = TdsType.ReadInfo(r);
                    columns.Add(new Column { Type = type, Name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)) });
                }
                var rows = new List<object[]>();
                while (r.BaseStream.Position < m.Length && r.ReadByte() == 0xD1)
                    rows.Add(columns.Select(c => c.Type.ReadValue(r)).ToArray());
                Done(w, TokDone, DoneCount, _db.BulkInsert(_bulkTable, columns, rows, this));
            }
            catch (Exception ex) when (ex is SqlError || ex is Microsoft.Data.Sqlite.SqliteException)
            {
                Error(w, ex.Message, (ex as SqlError)?.Number ?? 50000);
                Done(w, TokDone, DoneError, 0);
            }
            _bulkTable = null;
        }

        void TransactionRequest(BinaryWriter w, byte[] m)
        {
            int at = SkipAllHeaders(m);
            int request = BitConverter.ToUInt16(m, at);
            if (request == 5)
            {
                int id = System.Threading.Interlocked.Increment(ref _transactions);
                _openTransactions.Push("tx" + id);
                _db.Transaction("begin", "tx" + id);
                EnvChange(w, 8, BitConverter.GetBytes((long)id), new byte[0]);
            }
            else if (request == 7 || request == 8)
            {
                string name = _openTransactions.Count > 0 ? _openTransactions.Pop() : "tx0";
                _db.Transaction(request == 7 ? "commit" : "rollback", name);
                EnvChange(w, (byte)(request == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(long.Parse(name.Substring(2))));
            }
            Done(w, TokDone, 0, 0);
        }

        static void WriteResult(BinaryWriter w, StatementResult res)
        {
            if (res.Columns == null)
                return;
            w.Write((byte)0x81);
            w.Write((ushort)res.Columns.Count);
            foreach (var c in res.Columns)
            {
                w.Write(0);
                w.Write((ushort)0x0009);
                c.Type.WriteInfo(w);
                w.Write(BVarChar(c.Name));
            }
            foreach (var row in res.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                    res.Columns[i].Type.WriteValue(w, row[i]);
            }
        }

        // curCmd 0xC1 (SELECT) marks a count of rows read; the client adds up only the other counts as rows affected.
        static void Done(BinaryWriter w, byte token, ushort status, long count, bool select = false)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)(select ? 0xC1 : 0xC5));
            w.Write(count);
        }

        static void Error(BinaryWriter w, string message, int number, string proc = "", SqlError raised = null)
        {
            var e = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            e.Write(number);
            e.Write(raised?.State ?? (byte)1);
            e.Write(raised?.Class ?? (byte)16);
            e.Write((ushort)message.Length);
            e.Write(Encoding.Unicode.GetBytes(message));
            e.Write(BVarChar("127.0.0.1"));
            e.Write(BVarChar(proc));
            e.Write(1);
            Token(w, 0xAA, ((MemoryStream)e.BaseStream).ToArray());
        }

        static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            var data = new List<byte> { type };
            // Strings come as B_VARCHAR already; binary values get their length byte here.
            data.AddRange(type == 1 || type == 2 || type == 4 ? newValue : new[] { (byte)newValue.Length }.Concat(newValue));
            data.AddRange(type == 1 || type == 2 || type == 4 ? oldValue : new[] { (byte)oldValue.Length }.Concat(oldValue));
            Token(w, 0xE3, data.ToArray());
        }

        static void Token(BinaryWriter w, byte token, byte[] data)
        {
            w.Write(token);
            w.Write((ushort)data.Length);
            w.Write(data);
        }

        static byte[] BVarChar(string s)
        {
            var b = Encoding.Unicode.GetBytes(s ?? "");
            return new[] { (byte)(s ?? "").Length }.Concat(b).ToArray();
        }
    }
}
