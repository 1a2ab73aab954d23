/*
 * Entry point that hands a single MyRepositoryService instance to the service control manager and
 * runs it.
 */
using System.ServiceProcess;
using System.Configuration.Install;

namespace MyRepositoryServer
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
	            { 
		            new MyRepositoryService() 
	            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
