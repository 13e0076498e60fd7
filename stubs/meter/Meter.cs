// Stand-in for one 4P meter module (a device), so that the program can be tried and tested here.
// It is not the module's firmware: it speaks the IEC 62056-21 mode C frames that the program uses
// on its standard input and output, which socat joins to the far end of a pseudo-terminal pair
// whose near end is /dev/ttyUSB0 (see README.md). Its answers come from its own state: settings
// that are written are kept, energies and powers are added up from their parts.
//
//   mono Meter.exe [model] [version] [address] [password]
//
// model is AS, AD, AB, BS, BD or BB (a 4P module), or 1P or 2P (a meter of another kind, which
// only answers the sign-on); version is the firmware version number 1 to 10 of version.ini.
// Defaults: AS 10 12345678 00000000.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace IEC1107C_4P.Stubs
{
    public class Meter
    {
        const byte SOH = 0x01, STX = 0x02, ETX = 0x03, ACK = 0x06, NAK = 0x15;

        readonly string model, password, checksum;
        readonly int version;
        string address;
        bool signedOn, unlocked;

        // Settings, each a fixed-width text as the meter answers it.
        string meterCode = "01", pulseConstant = "010000.00", scrollTime = "10", baudRate = "2",
            primaryAddress = "001", parity = "2", outputMode = "0", tariff = "1", lcdPassword = "0000",
            lcdItems = "11111111";
        double statistics = 1234.567;
        int powerdowns = 3;

        // Energy in kWh or kvarh by [active 0 / reactive 1, phase, import 0 / export 1, tariff].
        readonly double[,,,] energy = new double[2, 3, 2, 2];
        readonly double[] volts = { 230.1, 229.6, 231.2 }, amps = { 5.125, 3.5, 1.75 }, powerFactor = { 0.98, 0.95, 0.9 };

        public Meter(string model, int version, string address, string password)
        {
            this.model = model;
            this.version = version;
            this.address = address;
            this.password = password;
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "version.ini");
            checksum = File.ReadAllLines(ini).Select(l => l.Split(':'))
                .First(f => f.Length == 3 && f[2].Trim() == version.ToString())[1];
            for (int k = 0; k < 2; k++)
                for (int p = 0; p < 3; p++)
                    for (int d = 0; d < 2; d++)
                        for (int t = 0; t < 2; t++)
                            energy[k, p, d, t] = 1000 * (p + 1) + 100 * (t + 1) + 10 * d + 0.25 + 0.5 * k;
        }

        public static void Main(string[] args)
        {
            Meter meter = new Meter(args.Length > 0 ? args[0] : "AS",
                args.Length > 1 ? int.Parse(args[1]) : 10,
                args.Length > 2 ? args[2] : "12345678",
                args.Length > 3 ? args[3] : "00000000");
            Stream input = Console.OpenStandardInput(), output = Console.OpenStandardOutput();
            List<byte> request = new List<byte>();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                request.Add((byte)b);
                int n = request.Count;
                bool line = request[0] == '/' || request[0] == ACK;
                if (!line && request[0] != SOH)
                    request.Clear();
                else if (line ? b == '\n' : n > 2 && request[n - 2] == ETX)
                {
                    byte[] reply = meter.Answer(request.ToArray());
                    request.Clear();
                    if (reply != null)
                    {
                        output.Write(reply, 0, reply.Length);
                        output.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// The reply to one whole request, or null where the meter keeps silent.
        /// </summary>
        public byte[] Answer(byte[] request)
        {
            string text = Encoding.ASCII.GetString(request);
            bool fourP = model != "1P" && model != "2P";
            if (request[0] == '/')
            {
                string to = text.Substring(2, text.IndexOf('!') - 2);
                signedOn = to == "" || to == address;
                unlocked = false;
                return signedOn ? Encoding.ASCII.GetBytes("/" + model + "\r\n") : null;
            }
            if (!signedOn || !fourP)
                return null;
            if (request[0] == ACK)
                return Frame(SOH, "P0", "(" + address + ")");
            if (Bcc(request) != request[request.Length - 1])
                return new[] { NAK };
            string command = text.Substring(1, 2);
            string data = text.Substring(4, text.Length - 6);
            string value = data.Substring(data.IndexOf('(') + 1).TrimEnd(')');
            if (command == "P1")
            {
                unlocked = value == password;
                return new[] { unlocked ? ACK : NAK };
            }
            int register = 0;
            foreach (char c in data.Substring(0, 4))
                register = register * 16 + (c - 0x30);
            if (command == "R1")
            {
                string answer = Read(register);
                return answer == null ? new[] { NAK } : Frame(STX, "", data.Substring(0, 4) + "(" + answer + ")");
            }
            if (command == "W1" && unlocked && Write(register, value))
                return new[] { ACK };
            return new[] { NAK };
        }

        string Read(int register)
        {
            switch (register)
            {
                case 0x0030: return address;
                case 0x00D0: return meterCode;
                case 0x00E0: return pulseConstant;
                case 0x0110: return scrollTime;
                case 0x0131: return baudRate;
                case 0x0140: return primaryAddress;
                case 0x0170: return outputMode;
                case 0x0190: return statistics.ToString("00000.000", CultureInfo.InvariantCulture);
                case 0x01B0: return parity;
                case 0x01D0: return powerdowns.ToString("0000");
                case 0x01F0: return tariff;
                case 0x0210: return lcdPassword;
            }
            // The program reads 0x1000 + 0x10 * code for everything else, and a phase's total
            // from the register after the phase's.
            if (register < 0x1000)
                return null;
            int code = (register - 0x1000) >> 4;
            bool total = (register & 0xF) == 1;
            switch (code)
            {
                case 1: return Tariffs(0, 0);
                case 2: return Tariffs(0, 1);
                case 3:
                case 4:
                case 5: return Phase(0, code - 3, total);
                case 6: return Sum(0);
                case 7: return Tariffs(1, 0);
                case 8: return Tariffs(1, 1);
                case 9:
                case 10:
                case 11: return Phase(1, code - 9, total);
                case 12: return Sum(1);
                case 13: return Join("000.0", volts);
                case 14: return Join("00.000", amps);
                case 15: return Join("00.000", WithTotal(Power(p => volts[p] * amps[p] * powerFactor[p])));
                case 16: return Join("00.000", WithTotal(Power(p => volts[p] * amps[p])));
                case 36: return Join("00.000", WithTotal(Power(p => volts[p] * amps[p] * Math.Sqrt(1 - powerFactor[p] * powerFactor[p]))));
                case 17:
                    double[] active = Power(p => volts[p] * amps[p] * powerFactor[p]);
                    double[] apparent = Power(p => volts[p] * amps[p]);
                    double[] factors = { active.Sum() / apparent.Sum(), powerFactor[0], powerFactor[1], powerFactor[2] };
                    return Join(version == 1 ? "00.00" : "0.000", factors);
                case 18: return "50.00";
                case 21: return version < 9 ? "0100" : "000100";
                case 22: return checksum;
                case 24: return lcdItems;
                case 27: return (tariff == "2" ? "1" : "0") + "0" + string.Concat(volts.Select(v => v > 0 ? "1" : "0"));
                case 33: return "1111";
            }
            return null;
        }

        bool Write(int register, string value)
        {
            switch (register)
            {
                case 0x0190: statistics = 0; return true;
                case 0x01D0: powerdowns = 0; return true;
                case 0x0030: return Set(ref address, value);
                case 0x00D0: return meterCode != "10" && Set(ref meterCode, value);
                case 0x00E0: return Set(ref pulseConstant, value);
                case 0x0110: return Set(ref scrollTime, value);
                case 0x0131: return Set(ref baudRate, value);
                case 0x0140: return Set(ref primaryAddress, value);
                case 0x0170: return Set(ref outputMode, value);
                case 0x01B0: return Set(ref parity, value);
                case 0x01F0: return Set(ref tariff, value);
                case 0x0210: return Set(ref lcdPassword, value);
                case 0x1180: return Set(ref lcdItems, value);
            }
            return false;
        }

        /// <summary>
        /// Every setting has a fixed width: a value of another width is refused.
        /// </summary>
        static bool Set(ref string setting, string value)
        {
            if (value.Length != setting.Length)
                return false;
            setting = value;
            return true;
        }

        /// <summary>
        /// Import or export over the three phases: T1,T2 and, from version 2, their total.
        /// </summary>
        string Tariffs(int kind, int direction)
        {
            double t1 = 0, t2 = 0;
            for (int p = 0; p < 3; p++)
            {
                t1 += energy[kind, p, direction, 0];
                t2 += energy[kind, p, direction, 1];
            }
            return version == 1 ? Join(EnergyFormat, t1, t2) : Join(EnergyFormat, t1, t2, t1 + t2);
        }

        /// <summary>
        /// One phase: import T1,T2 and export T1,T2, or their total.
        /// </summary>
        string Phase(int kind, int phase, bool total)
        {
            double[] parts = { energy[kind, phase, 0, 0], energy[kind, phase, 0, 1], energy[kind, phase, 1, 0], energy[kind, phase, 1, 1] };
            return total ? parts.Sum().ToString(EnergyFormat, CultureInfo.InvariantCulture) : Join(EnergyFormat, parts);
        }

        /// <summary>
        /// Total,T1,T2 over both directions and all phases.
        /// </summary>
        string Sum(int kind)
        {
            double t1 = 0, t2 = 0;
            for (int p = 0; p < 3; p++)
                for (int d = 0; d < 2; d++)
                {
                    t1 += energy[kind, p, d, 0];
                    t2 += energy[kind, p, d, 1];
                }
            return Join(EnergyFormat, t1 + t2, t1, t2);
        }

        const string EnergyFormat = "0000000.00";

        double[] Power(Func<int, double> perPhase)
        {
            return new[] { perPhase(0) / 1000, perPhase(1) / 1000, perPhase(2) / 1000 };
        }

        static double[] WithTotal(double[] phases)
        {
            return new[] { phases.Sum() }.Concat(phases).ToArray();
        }

        static string Join(string format, params double[] values)
        {
            return string.Join(",", values.Select(v => v.ToString(format, CultureInfo.InvariantCulture)));
        }

        static byte Bcc(byte[] frame)
        {
            byte bcc = 0;
            for (int i = 1; i < frame.Length - 1; i++)
                bcc ^= frame[i];
            return bcc;
        }

        /// <summary>
        /// start command STX data ETX BCC; a data reply has no command and starts at STX.
        /// </summary>
        static byte[] Frame(byte start, string command, string data)
        {
            List<byte> frame = new List<byte> { start };
            frame.AddRange(Encoding.ASCII.GetBytes(command));
            if (start == SOH)
                frame.Add(STX);
            frame.AddRange(Encoding.ASCII.GetBytes(data));
            frame.Add(ETX);
            frame.Add(0);
            frame[frame.Count - 1] = Bcc(frame.ToArray());
            return frame.ToArray();
        }
    }
}
