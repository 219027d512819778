/*
 * Drives Dns.EnderecoDNS and Dns.OnTimer against registry entries written per test and checks what
 * reaches the log: the request URL, the masked token, and the provider's status or error text. The
 * YDNS cases compare against the external address from Dns.IpExterno, and the timer case checks on
 * which tick the update fires.
 */
using Xunit;
using static PrileNex.Tests.Ambiente;

namespace PrileNex.Tests
{
    public class EnderecoDnsTests
    {
        [Theory]
        [InlineData(TokenFree, "Status DNS OK")]
        [InlineData("a0a0a0a0a0a0", "Status DNS ERROR")]
        public void FreeMyIpMascaraOTokenERegistraAResposta(string token, string esperado)
        {
            Registro("Ativar", "1", "Tipo01", "FREEMYIP", "Token01", token, "Dominio01", DominioFree, "Log", "0");
            new Dns().EnderecoDNS();
            var log = LerLog();
            Assert.Contains("https://freemyip.com/update?token=***&domain=" + DominioFree + "\n", log);
            // The real token must appear nowhere in the log, the URL line checked above included.
            Assert.DoesNotContain(token, log);
            Assert.Contains(esperado, log);
        }

        [Theory]
        [InlineData(LogonYdns, "Status DNS good ")]
        [InlineData("prilenex:errada", "FALHA EnderecoDNS 7 - The remote server returned an error: (401)")]
        public void YdnsEnviaOIpExternoComLogon(string logon, string esperado)
        {
            Registro("Ativar", "1", "Tipo01", "YDNS", "Token01", logon, "Dominio01", DominioYdns);
            var ip = new Dns().IpExterno();
            Assert.NotEmpty(ip);
            new Dns().EnderecoDNS();
            var log = LerLog();
            Assert.Contains("https://ydns.io/api/v1/update/?&host=" + DominioYdns + "&ip=" + ip, log);
            Assert.Contains(esperado, log);
            // Only the accepted logon has the address echoed after the status text.
            if (logon == LogonYdns) Assert.Contains(esperado + ip, log);
        }

        [Fact]
        public void TipoDesconhecidoNaoEnviaNadaNemInterrompeAsOutrasEntradas()
        {
            // Ativar gives the entry count; slots 1 and 3 hold an unknown type, so exactly one
            // success line shows the loop moves past them instead of stopping.
            Registro("Ativar", "3", "Tipo01", "OUTRO", "Tipo02", "FREEMYIP", "Token02", TokenFree, "Dominio02", DominioFree, "Tipo03", "OUTRO");
            new Dns().EnderecoDNS();
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(LerLog(), "Status DNS OK"));
        }

        [Theory]
        [InlineData("0")]
        [InlineData("1")]
        public void OnTimerAtualizaQuandoAContagemChegaATempo(string conexao)
        {
            Registro("Ativar", "1", "Tipo01", "FREEMYIP", "Token01", TokenFree, "Dominio01", DominioFree, "Tempo", "3", "Conexao", conexao);
            var dns = new Dns();
            dns.OnTimer(null, null);
            dns.OnTimer(null, null);
            // With Tempo set to 3, the first two ticks write nothing and the third triggers the
            // update, for both Conexao values.
            Assert.Equal("", LerLog());
            dns.OnTimer(null, null);
            Assert.Contains("Status DNS OK", LerLog());
        }
    }
}
