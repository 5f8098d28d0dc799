/*
 * Reads the file named by the single argument fully into memory and hands its bytes to
 * cynovex.Helper.Yaz0.Encode, which writes to a sibling output file.
 */
using System;
using System.IO;

namespace yaz0enc
{
    class Program
    {
        static void Main(string[] args)
        {
            // Exits without any message unless exactly one argument is given.
            if (args.Length != 1)
                return;

            string file = args[0];
            // For example, "a.bin" becomes "a.bin.yaz0".
            string yaz0file = string.Format("{0}.yaz0", file);
            if (!FileExists(file))
                return;

            using (FileStream input = new FileStream(file, FileMode.Open, FileAccess.Read))
            using (FileStream output = new FileStream(yaz0file, FileMode.Create))
            {
                byte[] data = new byte[input.Length];
                input.Read(data, 0, data.Length);

                cynovex.Helper.Yaz0.Encode(data, data.Length, output);
            }
        }

        /// <summary>
        /// Prints a message only when the file is missing.
        /// </summary>
        static bool FileExists(string file)
        {
            if (File.Exists(file))
                return true;

            Console.WriteLine("File does not exist.");
            return false;
        }
    }
}
