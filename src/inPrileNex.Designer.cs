using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Security.AccessControl;

namespace PrileNex
{
    [RunInstaller(true)]
    public class inPrileNex : Installer
    {
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            ServiceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            ServiceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            ServiceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            ServiceProcessInstaller1.Password = null;
            ServiceProcessInstaller1.Username = null;
            ServiceInstaller1.Description = "Atualizar PrileNex Freemyip";
            ServiceInstaller1.DisplayName = "PrileNex";
            ServiceInstaller1.ServiceName = "DNS";
            ServiceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            Installers.AddRange(new Installer[] { ServiceProcessInstaller1, ServiceInstaller1 });
        }

        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceProcessInstaller _ServiceProcessInstaller1;

        internal virtual System.ServiceProcess.ServiceProcessInstaller ServiceProcessInstaller1
        {
            get
            {
                return _ServiceProcessInstaller1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ServiceProcessInstaller1 = value;
            }
        }

        private System.ServiceProcess.ServiceInstaller _ServiceInstaller1;

        internal virtual System.ServiceProcess.ServiceInstaller ServiceInstaller1
        {
            get
            {
                return _ServiceInstaller1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ServiceInstaller1 = value;
            }
        }

        public inPrileNex()
        {
            InitializeComponent();
        }
    }
}
