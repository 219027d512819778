/*
 * Resets the service's registry key from name/value pairs and clears the day's log before each
 * test, then reads that log back; parallel runs are off because every test shares that key and
 * file.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrileNex.Tests
{
    // Registry values and log file shared by the tests; the accounts are those of stubs/contas.txt.
    static class Ambiente
    {
        public const string TokenFree = "7f3c9a1e5b2d", DominioFree = "prilenex.freemyip.com";
        public const string LogonYdns = "prilenex:segredo", DominioYdns = "prilenex.ydns.eu";
        const string Chave = @"SYSTEM\CurrentControlSet\Services\PrileNex";

        public static void Registro(params string[] pares)
        {
            // Deleting the whole key, without throwing when it is absent, drops values left by
            // earlier tests; pares needs an even length or pares[i + 1] throws.
            Registry.LocalMachine.DeleteSubKeyTree(Chave, false);
            using (var chave = Registry.LocalMachine.CreateSubKey(Chave))
                for (int i = 0; i < pares.Length; i += 2)
                    chave.SetValue(pares[i], pares[i + 1]);
            File.Delete(Log);
        }

        static string Log => Path.Combine(Path.GetTempPath(), "TalroLio_IP " + DateTime.Now.ToString("dd-MM-yyyy") + ".TXT");

        /// <summary>
        /// Returns empty text when no log was written, which the timer test relies on.
        /// </summary>
        public static string LerLog() => File.Exists(Log) ? File.ReadAllText(Log) : "";
    }
}
