/*
 * Runs the built PrileNex.exe under mono-service with two DNS entries, signals it to pause,
 * continue and stop, and checks from its stderr and the day's log that it started, restarted and
 * stopped in that order and updated both providers. A second test finds the single type marked
 * RunInstaller and checks the service name, automatic start and LocalSystem account its installers
 * declare.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Xunit;
using static PrileNex.Tests.Ambiente;

namespace PrileNex.Tests
{
    public class ServicoTests
    {
        [Fact]
        public void MonoServiceIniciaPausaContinuaEPara()
        {
            Registro("Ativar", "2", "Tipo01", "FREEMYIP", "Token01", TokenFree, "Dominio01", DominioFree,
                "Tipo02", "YDNS", "Token02", LogonYdns, "Dominio02", DominioYdns, "Log", "1", "Tempo", "2", "Conexao", "1");
            var pasta = Path.GetDirectoryName(typeof(Dns).Assembly.Location);
            var inicio = new ProcessStartInfo("mono-service", "--no-daemon -l:" + Path.Combine(Path.GetTempPath(), "teste.lock") +
                " -d:" + pasta + " " + Path.Combine(pasta, "PrileNex.exe")) { UseShellExecute = false, RedirectStandardError = true };
            using (var servico = Process.Start(inicio))
            {
                string linha;
                // Reads stderr until the SetServiceStatus 4 line before sending any signal; if the
                // stream ends first, linha is null and the next assert fails.
                while ((linha = servico.StandardError.ReadLine()) != null && linha != "SetServiceStatus 4") { }
                Assert.NotNull(linha);
                // USR1, USR2 and TERM are sent in the pause, continue, stop order the log
                // assertions expect, one second apart so each is handled before the next.
                foreach (var sinal in new[] { "USR1", "USR2", "TERM" })
                {
                    Thread.Sleep(1000);
                    Process.Start("kill", "-" + sinal + " " + servico.Id).WaitForExit();
                }
                Assert.True(servico.WaitForExit(20000));
                Assert.Contains("SetServiceStatus 1", servico.StandardError.ReadToEnd());
            }
            var log = LerLog();
            var ip = new Dns().IpExterno();
            int iniciado = log.IndexOf(" Serviço iniciado com IP "), reiniciado = log.IndexOf(" Serviço reiniciado"), parado = log.IndexOf(" Serviço parado");
            Assert.True(iniciado >= 0 && iniciado < reiniciado && reiniciado < parado, log);
            // The first log line must end with the current external address.
            Assert.EndsWith(" - " + ip, log.Split('\n')[0]);
            // Each provider leaves its own success text followed by the address.
            Assert.Contains("Status DNS OK\n" + ip + " " + DominioFree, log);
            Assert.Contains("Status DNS good " + ip, log);
        }

        [Fact]
        public void InstaladorRegistraODnsComoLocalSystemAutomatico()
        {
            var tipo = typeof(Dns).Assembly.GetTypes().Single(t => t.GetCustomAttributes(typeof(RunInstallerAttribute), false)
                .Cast<RunInstallerAttribute>().Any(a => a.RunInstaller));
            var instalador = (Installer)Activator.CreateInstance(tipo);
            var servico = instalador.Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal(new Dns().ServiceName, servico.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, servico.StartType);
            Assert.Equal(ServiceAccount.LocalSystem, instalador.Installers.OfType<ServiceProcessInstaller>().Single().Account);
        }
    }
}
