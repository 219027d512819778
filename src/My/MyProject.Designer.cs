using System.CodeDom.Compiler;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.Devices;

namespace PrileNex.My
{
    [GeneratedCode("MyTemplate", "11.0.0.0")]
    [StandardModule]
    [HideModuleName]
    internal static class MyProject
    {
        private static readonly ServerComputer m_Computer = new ServerComputer();

        internal static ServerComputer Computer
        {
            get
            {
                return m_Computer;
            }
        }
    }
}
