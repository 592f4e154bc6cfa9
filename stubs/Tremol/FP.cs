// Stand-in for the fiscal printer library (namespace Tremol) and the device behind it.
// The vendor's library and the device are not to be had here: this acts as one plain
// device with only the members the program calls. Settings come from the environment:
//   FP_PORT   the port it answers on (unset: any port)
//   FP_SPEED  the speed it answers at (unset: 115200)
//   FP_DIR    the device's memory folder (unset: fiscal_device in the temp folder);
//             it holds doc_no.txt (the document-number pair) and paper.txt (the paper roll)
//   FP_WIDTH  the paper's width in characters (unset: 32)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Tremol
{
    public enum FPLibError
    {
        NoError = 0,
        NoAnswer = 1,
        PortNotOpen = 2,
        UnknownCommand = 3,
        LineTooLong = 4,
        NoReceipt = 5
    }

    public class FPException : Exception
    {
        public int ErrorCode { get; private set; }

        public FPException(FPLibError error, string message) : base(message)
        {
            ErrorCode = (int)error;
        }
    }

    public enum FPTextAlign
    {
        Left,
        Center,
        Right
    }

    public class FP : IDisposable
    {
        public class PayTypes
        {
            public string[] Names;
        }

        static readonly string[] pay_names = { "В брой", "Карта", "Чек", "Талон", "Ваучер" };

        readonly string dir;
        readonly int width;
        bool open;
        List<string> receipt;
        decimal total;

        public string Country { get; set; }
        public int TextLineWidth { get; set; }

        public FP()
        {
            dir = Environment.GetEnvironmentVariable("FP_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Path.GetTempPath(), "fiscal_device");
            Directory.CreateDirectory(dir);
            string w = Environment.GetEnvironmentVariable("FP_WIDTH");
            if (!int.TryParse(w, out width) || width <= 0)
                width = 32;
            TextLineWidth = width;
        }

        public void OpenPort(string port, int speed)
        {
            OpenPort(port, speed, 3);
        }

        public void OpenPort(string port, int speed, int tries)
        {
            string want_port = Environment.GetEnvironmentVariable("FP_PORT");
            int want_speed;
            if (!int.TryParse(Environment.GetEnvironmentVariable("FP_SPEED"), out want_speed))
                want_speed = 115200;
            if ((!string.IsNullOrEmpty(want_port) && want_port != port) || want_speed != speed)
                throw new FPException(FPLibError.NoAnswer, string.Format("No answer from the device on {0} at {1}.", port, speed));
            open = true;
        }

        public void Dispose()
        {
            open = false;
        }

        void check_open()
        {
            if (!open)
                throw new FPException(FPLibError.PortNotOpen, "The port is not open.");
        }

        public string GetFactoryNumber()
        {
            check_open();
            return "FP000001";
        }

        public int[] GetDatabaseRange()
        {
            check_open();
            return new int[] { width, 0 };
        }

        public PayTypes GetPayTypes()
        {
            check_open();
            return new PayTypes { Names = (string[])pay_names.Clone() };
        }

        public void OpenFiscalReceipt(int op, string password, bool a, bool b, bool c)
        {
            check_open();
            receipt = new List<string>();
            total = 0;
            print(string.Format("ОПЕРАТОР {0}", op));
        }

        public void TerminateReceipt(bool print_it)
        {
            check_open();
            if (receipt != null)
            {
                print("АНУЛИРАН");
                flush();
            }
        }

        public void PrintText(string text)
        {
            PrintText(text, FPTextAlign.Left);
        }

        public void PrintText(string text, FPTextAlign align)
        {
            check_receipt();
            if (text.Length > TextLineWidth)
                throw new FPException(FPLibError.LineTooLong, string.Format("The line is wider than {0} characters: {1}", TextLineWidth, text));
            if (align == FPTextAlign.Center)
                text = text.PadLeft((TextLineWidth + text.Length) / 2);
            else if (align == FPTextAlign.Right)
                text = text.PadLeft(TextLineWidth);
            print(text);
        }

        public void SellItem(string name, char taxgrp, decimal price, decimal quantity, decimal percent, bool show)
        {
            check_receipt();
            decimal sum = Math.Round(price * quantity, 2);
            decimal amount = Math.Round(sum * (100 + percent) / 100, 2);
            print(line(name, money(sum) + " " + taxgrp));
            if (percent != 0)
                print(line(string.Format("{0}%", percent.ToString("0.##", CultureInfo.InvariantCulture)), money(amount)));
            total += amount;
        }

        public decimal Subtotal(int a, bool print_it, bool c, bool d)
        {
            check_receipt();
            if (print_it)
                print(line("МЕЖДИННА СУМА", money(total)));
            return total;
        }

        public void SendCommand(bool wait, string format, params object[] args)
        {
            check_open();
            string cmd = string.Format(CultureInfo.InvariantCulture, format, args);
            if (cmd.StartsWith("P") && cmd.Split(';').Length == 2)
            {
                File.WriteAllText(doc_file, cmd.Substring(1));
                return;
            }
            if (cmd.StartsWith("5"))
            {
                int n;
                if (int.TryParse(cmd.Substring(1).Split(';')[0], out n) && n >= 0 && n < pay_names.Length)
                {
                    check_receipt();
                    print(line("ОБЩО", money(total)));
                    print(line(pay_names[n], money(total)));
                    return;
                }
            }
            throw new FPException(FPLibError.UnknownCommand, "Unknown command: " + cmd);
        }

        public string[] SendCommandGetArray(string command)
        {
            check_open();
            if (command != "p")
                throw new FPException(FPLibError.UnknownCommand, "Unknown command: " + command);
            if (!File.Exists(doc_file))
                return new string[] { "1", "1" };
            return File.ReadAllText(doc_file).Trim().Split(';');
        }

        public void CloseFiscalReceipt()
        {
            check_receipt();
            print("ФИСКАЛЕН БОН");
            flush();
        }

        string doc_file
        {
            get { return Path.Combine(dir, "doc_no.txt"); }
        }

        void check_receipt()
        {
            check_open();
            if (receipt == null)
                throw new FPException(FPLibError.NoReceipt, "No receipt is open.");
        }

        static string money(decimal d)
        {
            return d.ToString("0.00", CultureInfo.InvariantCulture);
        }

        string line(string left, string right)
        {
            int pad = TextLineWidth - left.Length - right.Length;
            return left + new string(' ', Math.Max(pad, 1)) + right;
        }

        void print(string text)
        {
            receipt.Add(text);
        }

        void flush()
        {
            receipt.Add(new string('-', TextLineWidth));
            File.AppendAllText(Path.Combine(dir, "paper.txt"), string.Join(Environment.NewLine, receipt) + Environment.NewLine, new UTF8Encoding(false));
            receipt = null;
        }
    }
}
