// Stand-in for a network scanner: the mDNS responder (RFC 6762/6763): answers PTR questions for the scan services
// it advertises (_uscan._tcp for eSCL, _scanner._tcp for LEDM on the HTTP port or LaserJet SOAP on its port) with
// PTR, SRV, TXT and A records.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace ScannerDevice
{
    public partial class ScannerDevice
    {
        const int TypeA = 1, TypePtr = 12, TypeTxt = 16, TypeSrv = 33;

        /// <summary>Service type (without ".local") and port of each advertised mDNS service.</summary>
        List<KeyValuePair<string, int>> MdnsServices
        {
            get
            {
                var services = new List<KeyValuePair<string, int>>();
                if (Serves("escl"))
                {
                    services.Add(new KeyValuePair<string, int>("_uscan._tcp", HttpPort));
                }

                if (Serves("ljsoap"))
                {
                    services.Add(new KeyValuePair<string, int>("_scanner._tcp", SoapPort));
                }
                else if (Serves("ledm"))
                {
                    services.Add(new KeyValuePair<string, int>("_scanner._tcp", HttpPort));
                }

                return services;
            }
        }

        byte[] HandleMdns(byte[] query)
        {
            if (query.Length < 12 || (query[2] & 0x80) != 0)
            {
                return null;
            }

            int count = (query[4] << 8) | query[5];
            int offset = 12;
            var asked = new List<string>();
            for (int i = 0; i < count && offset < query.Length; i++)
            {
                string name = ReadName(query, ref offset);
                int type = (query[offset] << 8) | query[offset + 1];
                offset += 4;
                // Only PTR and ANY questions are collected, so a query for the SRV, TXT or A
                // record alone gets no reply here. An RFC 6762 responder answers those too; here
                // they reach the client only in the additional section of a PTR answer.
                if (type == TypePtr || type == 255)
                {
                    asked.Add(name.TrimEnd('.'));
                }
            }

            Log("UDP", "mdns", "query " + string.Join(" ", asked));
            var services = MdnsServices.Where(s => asked.Any(a => string.Equals(a, s.Key + ".local", StringComparison.OrdinalIgnoreCase))).ToList();
            if (services.Count == 0)
            {
                return null;
            }

            string host = HostName + ".local";
            var answers = new List<byte[]>();
            var additional = new List<byte[]>();
            foreach (var service in services)
            {
                string type = service.Key + ".local";
                string instance = Manufacturer + " " + Model + "." + type;
                answers.Add(Record(type, TypePtr, 4500, Name(instance)));
                var srv = new List<byte> { 0, 0, 0, 0, (byte)(service.Value >> 8), (byte)service.Value };
                srv.AddRange(Name(host));
                additional.Add(Record(instance, TypeSrv, 120, srv.ToArray()));
                var txt = new List<byte>();
                foreach (var pair in new[]
                {
                    "txtvers=1", "ty=" + Manufacturer + " " + Model, "usb_MFG=" + Manufacturer, "usb_MDL=" + Model,
                    "product=(" + Manufacturer + " " + Model + ")", "UUID=" + Uuid, "is=platen,adf", "duplex=F", "cs=color,grayscale",
                    "pdl=image/jpeg", "rs=eSCL", "representation=", "vers=" + EsclVersion,
                })
                {
                    var bytes = Encoding.UTF8.GetBytes(pair);
                    txt.Add((byte)bytes.Length);
                    txt.AddRange(bytes);
                }

                additional.Add(Record(instance, TypeTxt, 4500, txt.ToArray()));
            }

            additional.Add(Record(host, TypeA, 120, IPAddress.Parse(Address).GetAddressBytes()));
            var message = new List<byte> { 0, 0, 0x84, 0, 0, 0, 0, (byte)answers.Count, 0, 0, 0, (byte)additional.Count };
            answers.ForEach(message.AddRange);
            additional.ForEach(message.AddRange);
            return message.ToArray();
        }

        static byte[] Record(string name, int type, int ttl, byte[] data)
        {
            var bytes = new List<byte>(Name(name));
            bytes.AddRange(new byte[] { (byte)(type >> 8), (byte)type, 0x80, 1, (byte)(ttl >> 24), (byte)(ttl >> 16), (byte)(ttl >> 8), (byte)ttl });
            bytes.Add((byte)(data.Length >> 8));
            bytes.Add((byte)data.Length);
            bytes.AddRange(data);
            return bytes.ToArray();
        }

        static byte[] Name(string name)
        {
            var bytes = new List<byte>();
            foreach (var label in name.TrimEnd('.').Split('.'))
            {
                var b = Encoding.UTF8.GetBytes(label);
                bytes.Add((byte)b.Length);
                bytes.AddRange(b);
            }

            bytes.Add(0);
            return bytes.ToArray();
        }

        static string ReadName(byte[] data, ref int offset)
        {
            var labels = new List<string>();
            int pos = offset;
            bool jumped = false;
            while (pos < data.Length && data[pos] != 0)
            {
                if ((data[pos] & 0xC0) == 0xC0)
                {
                    if (!jumped)
                    {
                        offset = pos + 2;
                    }

                    pos = ((data[pos] & 0x3F) << 8) | data[pos + 1];
                    jumped = true;
                    continue;
                }

                labels.Add(Encoding.UTF8.GetString(data, pos + 1, data[pos]));
                pos += data[pos] + 1;
            }

            if (!jumped)
            {
                offset = pos + 1;
            }

            return string.Join(".", labels);
        }
    }
}
