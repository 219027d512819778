using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;

namespace PrileNex
{
    [DesignerGenerated()]
    public class Dns : ServiceBase
    {
        // Overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Main entry point for process. Loads the services.
        [MTAThread()]
        [DebuggerNonUserCode()]
        public static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new Dns() };
            ServiceBase.Run(ServicesToRun);
        }

        // Required by the Component Designer.
        private IContainer components;

        // NOTE: The following procedure is required by the Component Designer.
        // It can be modified using the Component Designer.
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ServiceName = "DNS";
            this.CanPauseAndContinue = true;
        }
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetServiceStatus(IntPtr handle, ref ServiceStatus serviceStatus);


        public enum ServiceState
        {
            SERVICE_STOPPED = 0x00000001,
            SERVICE_START_PENDING = 0x00000002,
            SERVICE_STOP_PENDING = 0x00000003,
            SERVICE_RUNNING = 0x00000004,
            SERVICE_CONTINUE_PENDING = 0x00000005,
            SERVICE_PAUSE_PENDING = 0x00000006,
            SERVICE_PAUSED = 0x00000007,
        }
        public struct ServiceStatus
        {
            public int dwServiceType;
            public ServiceState dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
        }

        private int Temporizador;

        public Dns()
        {
            Temporizador = 1;
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // Update the service state to Start Pending.  
            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_START_PENDING;
            serviceStatus.dwWaitHint = 100000;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);

            String linha;
            linha = Conversions.ToString(DateAndTime.Now) + " Serviço iniciado com IP " + GetMacAddress() + " - " + IpExterno();
            ArquivoGRAVAR(ref linha);
            EnderecoDNS();
            // Set up a timer that triggers every minute.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Interval = 60000; // 60 seconds  
            timer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimer);
            timer.Start();

            // Update the service state to Running.  
            serviceStatus.dwCurrentState = ServiceState.SERVICE_RUNNING;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);
        }

        protected override void OnStop()
        {
            // Update the service state to Stopped.  
            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_STOPPED;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);
            String linha;

            linha = Conversions.ToString(DateAndTime.Now) + " Serviço parado ";
            ArquivoGRAVAR(ref linha);
        }

        public void OnTimer(object sender, System.Timers.ElapsedEventArgs args)
        {
            try
            {
                // atualização forçada
                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectGreaterEqual(Temporizador, My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Tempo", null), false)))
                {
                    Temporizador = 1;
                    EnderecoDNS();
                }
                // ping sem internet
                else if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Conexao", null), "0", false)))
                {
                    Temporizador = Temporizador + 1;
                }
                else
                {
                    // ping com internet
                    try
                    {
                        System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping();
                        var Retorno = p.Send("www.google.com.br");
                        p.Dispose();

                        if (Retorno.Status == System.Net.NetworkInformation.IPStatus.Success)
                            Temporizador = Temporizador + 1;
                    }
                    catch (Exception ex)
                    {
                        String linha;
                        linha = Conversions.ToString(DateAndTime.Now) + " Falha ping Google " + ex.Message;
                        ArquivoGRAVAR(ref linha);
                        Temporizador = (int)Math.Round(Conversion.Val(My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Tempo", null)) - 1.0d);
                    }
                }

            }
            catch (Exception ex)
            {
                String linha;
                linha = Conversions.ToString(DateAndTime.Now) + " Erro serviço " + ex.Message;
                ArquivoGRAVAR(ref linha);
            }
        }


        protected override void OnContinue()
        {
            String linha;

            linha = Conversions.ToString(DateAndTime.Now) + " Serviço reiniciado ";
            ArquivoGRAVAR(ref linha);
        }

        public void EnderecoDNS()
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            int i = 1;
            String TIPO = "", logon = "", _URI = "";
            int ativado = Conversions.ToInteger(My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Ativar", null));

            for (i = 1; i <= ativado; i++)
            {
                logon = String.Empty;
                TIPO = Conversions.ToString(My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Tipo0" + Conversions.ToString(i), null));
                if (Operators.CompareString(TIPO, "FREEMYIP", false) == 0)
                {
                    _URI = "https://freemyip.com/update?";
                    _URI = Conversions.ToString(Operators.ConcatenateObject(_URI, Operators.ConcatenateObject("token=", My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Token0" + Conversions.ToString(i), null))));
                    _URI = Conversions.ToString(Operators.ConcatenateObject(_URI, Operators.ConcatenateObject("&domain=", My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Dominio0" + Conversions.ToString(i), null))));
                    if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Log", null), "1", false)))
                        _URI += "&verbose=yes";
                }
                else if (Operators.CompareString(TIPO, "YDNS", false) == 0)
                {
                    _URI = "https://ydns.io/api/v1/update/?";
                    _URI = Conversions.ToString(Operators.ConcatenateObject(_URI, Operators.ConcatenateObject("&host=", My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Dominio0" + Conversions.ToString(i), null))));
                    _URI += "&ip=" + IpExterno();
                    logon = Conversions.ToString(My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\PrileNex", "Token0" + Conversions.ToString(i), null));
                }
                else
                    continue;
                String linha;

                linha = Conversions.ToString(DateAndTime.Now) + " " + System.Text.RegularExpressions.Regex.Replace(_URI, "token=[^&]*", "token=***");
                ArquivoGRAVAR(ref linha);
                var httpRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_URI);
                httpRequest.ContentLength = 0;
                if (!String.IsNullOrEmpty(logon))
                    httpRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(logon));

                try
                {
                    var httpResponse = (System.Net.HttpWebResponse)httpRequest.GetResponse();
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        Stream stm = httpResponse.GetResponseStream();
                        StreamReader reader = new StreamReader(stm);
                        String retorno = reader.ReadToEnd();
                        linha = Conversions.ToString(DateAndTime.Now) + " Status DNS " + retorno;
                        ArquivoGRAVAR(ref linha);
                    }
                    else
                    {
                        linha = Conversions.ToString(DateAndTime.Now) + " Erro DNS " + Conversions.ToString((int)httpResponse.StatusCode);
                        ArquivoGRAVAR(ref linha);
                    }
                    httpResponse.Close();
                }
                catch (WebException ex)
                {
                    linha = Conversions.ToString(DateAndTime.Now) + " FALHA EnderecoDNS " + Conversions.ToString((int)ex.Status) + " - " + ex.Message;
                    ArquivoGRAVAR(ref linha);
                }
                catch (Exception ex)
                {
                    linha = Conversions.ToString(DateAndTime.Now) + " FALHA EnderecoDNS " + ex.Message;
                    ArquivoGRAVAR(ref linha);
                }
           }
        }

        public void ArquivoGRAVAR(ref string Conteudo)
        {
            try
            {
                var DebugSW = new StreamWriter(Path.GetTempPath() + "\\TalroLio_IP " + Strings.Format(DateAndTime.Now, "dd-MM-yyyy") + ".TXT", true);
                DebugSW.WriteLine(Conteudo);
                DebugSW.Close();
                DebugSW.Dispose();
                DebugSW = null;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string IpExterno()
        {
            string ipExterno;

            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
                System.Net.WebClient Client = new System.Net.WebClient();
                ipExterno = Client.DownloadString("https://www.ipservice.example/info/index.php?acao=ENDERECO");
                Client.Dispose();
            }
            catch (Exception ex)
            {
                ipExterno = String.Empty;
                String linha = Conversions.ToString(DateAndTime.Now) + " Erro IpExterno " + ex.Message;
                ArquivoGRAVAR(ref linha);
            }
            return ipExterno;
        }

        public string GetMacAddress()
        {
            try
            {
                System.Net.NetworkInformation.NetworkInterface[] nicarr = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                var macAdd = string.Empty;
                foreach (System.Net.NetworkInformation.NetworkInterface nic in nicarr)
                {
                    if (nic.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Ppp &
                        nic.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback &
                        nic.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Tunnel)
                    {
                        if (Operators.CompareString(nic.GetPhysicalAddress().ToString(), String.Empty, false) != 0 &
                            Operators.CompareString(nic.GetPhysicalAddress().ToString(), "00000000000000E0", false) != 0)
                        {
                            macAdd = nic.GetPhysicalAddress().ToString();
                            break;
                        }
                    }
                }

                return macAdd;

            }
            catch (Exception ex)
            {
                String linha = Conversions.ToString(DateAndTime.Now) + " Erro GetMacAddress " + ex.Message;
                ArquivoGRAVAR(ref linha);
                return String.Empty;
            }
        }

    }
}
