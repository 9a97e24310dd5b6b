/*
 * Starts PowerService through its protected OnStart and OnStop, then checks the default profile
 * that start writes and that the device operation endpoint answers over WCF. The default profile
 * is deleted first, so start must write it again. DeviceOperationTests call DeviceOperation
 * directly and read each device's flag back from the machine file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using Sony.Utilities.VPM.SPMCommon;
using Sony.Utilities.VPM.SPMDam;
using Sony.Utilities.VPM.SPMService;
using Xunit;

namespace SPMTests
{
    /// <summary>
    /// The contract of IDeviceOperation as a client sees it.
    /// </summary>
    [ServiceContract(Namespace = "http://Sony.Utilities.VPM.SPMService", Name = "IDeviceOperation")]
    public interface IDeviceOperationClient
    {
        /// <summary>
        /// The attribute above copies the service's contract namespace and name, which WCF uses to
        /// build each call's action; only the one operation called here is declared.
        /// </summary>
        [OperationContract]
        bool EnableDeviceClass(Guid guidClass, bool devEnable);
    }

    /// <summary>
    /// The service started as mono-service starts it, over the sample machine.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// OnStart and OnStop are protected, so this subclass exposes them.
        /// </summary>
        private class TestService : PowerService
        {
            public void StartService()
            {
                OnStart(null);
            }

            public void StopService()
            {
                OnStop();
            }
        }

        private readonly TestService m_Service = new TestService();

        public ServiceTests()
        {
            TestMachine.Use(TestMachine.Sample);
            // Deleting the default profile makes start write it again.
            File.Delete(CommonPath.SPMDefaultPath);
            XmlSPMDefault.ReleaseInstance();
            m_Service.StartService();
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each case, so the service stops before the next case
            // starts it again.
            m_Service.StopService();
        }

        [Fact]
        public void Start_BuildsTheDefaultProfileOfTheSupportedFunctions()
        {
            XmlDocument document = new XmlDocument();
            document.Load(CommonPath.SPMDefaultPath);
            // Function 5 is left out and function 4 keeps only command item 4; DataManager then
            // reports 5 as the one unsupported function.
            Assert.Equal(new[] { "0", "2", "3", "4" },
                document.SelectNodes("/SPMDefault/Functions/Function/@ID").Cast<XmlNode>().Select(id => id.Value));
            Assert.Equal(new[] { "4" },
                document.SelectNodes("//Function[@ID='4']//CommandItem/@ID").Cast<XmlNode>().Select(id => id.Value));
            Assert.NotNull(document.SelectSingleNode("/SPMDefault/CommonSettings/@DefaultScheme"));

            List<FunctionBase> funcBaseList = new List<FunctionBase>();
            Assert.True(new DataManager().GetFunctionBaseUnSupported(funcBaseList));
            Assert.Equal(new[] { 5 }, funcBaseList.Select(funcBase => funcBase.ID));
        }

        [Fact]
        public void DeviceOperation_DisablesTheMainboardDevicesOfAClassThroughWcf()
        {
            // Plain TCP with no security, at the address the started service is expected to listen
            // on.
            ChannelFactory<IDeviceOperationClient> factory = new ChannelFactory<IDeviceOperationClient>(
                new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:8731/SPMService/DeviceOperation");
            try
            {
                Assert.True(factory.CreateChannel().EnableDeviceClass(new Guid(TestMachine.NetClass), false));
            }
            finally
            {
                // Abort closes the factory without waiting, and it runs even when the call throws.
                factory.Abort();
            }
            // Only the mainboard network device is turned off; the USB one of the same class keeps
            // flag "1".
            Assert.Equal("0", TestMachine.DeviceFlag(TestMachine.MainBoardNet));
            Assert.Equal("1", TestMachine.DeviceFlag(TestMachine.UsbNet));
        }
    }

    /// <summary>
    /// The rules of DeviceOperation over the sample machine.
    /// </summary>
    public class DeviceOperationTests
    {
        private readonly DeviceOperation m_DeviceOperation;

        public DeviceOperationTests()
        {
            TestMachine.Use(TestMachine.Sample);
            m_DeviceOperation = new DeviceOperation();
        }

        [Fact]
        public void EnableDevice_SetsADeviceOffTheMainboardOnlyWithGeneral()
        {
            // EnableDevice refuses a device off the mainboard and leaves its flag;
            // EnableDeviceGeneral turns that device off.
            Assert.False(m_DeviceOperation.EnableDevice(TestMachine.UsbNet, false));
            Assert.Equal("1", TestMachine.DeviceFlag(TestMachine.UsbNet));
            Assert.True(m_DeviceOperation.EnableDeviceGeneral(TestMachine.UsbNet, false));
            Assert.Equal("0", TestMachine.DeviceFlag(TestMachine.UsbNet));

            // The class-wide General call turns the mainboard device off, and EnableDevice turns
            // it back on.
            Assert.True(m_DeviceOperation.EnableDeviceClassGeneral(new Guid(TestMachine.NetClass), false));
            Assert.Equal("0", TestMachine.DeviceFlag(TestMachine.MainBoardNet));
            Assert.True(m_DeviceOperation.EnableDevice(TestMachine.MainBoardNet, true));
            Assert.Equal("1", TestMachine.DeviceFlag(TestMachine.MainBoardNet));
        }

        [Fact]
        public void EnableDevice_FailsForAnUnknownClassOrId()
        {
            // A random class, the biometric class and an unlisted device ID all give false.
            Assert.False(m_DeviceOperation.EnableDeviceClass(Guid.NewGuid(), false));
            Assert.False(m_DeviceOperation.EnableDeviceClassGeneral(DeviceClassGuid.GUID_DEVCLASS_BIOMETRIC, false));
            Assert.False(m_DeviceOperation.EnableDeviceGeneral(@"PCI\VEN_1234&DEV_5678\0", false));
        }

        [Fact]
        public void ScanDevList_PicksUpADeviceAddedToTheMachine()
        {
            const string Added = @"USB\VID_046D&PID_C52B\000002";
            // The device list is read when DeviceOperation is built, so a device appended
            // afterwards stays unknown until ScanDevList runs.
            File.AppendAllText(TestMachine.FilePath, "device {745a17a0-74d3-11d0-b6fe-00a0c90f57da} " + Added + " - 1\n");
            Assert.False(m_DeviceOperation.EnableDeviceGeneral(Added, false));

            Assert.True(m_DeviceOperation.ScanDevList());
            Assert.True(m_DeviceOperation.EnableDeviceGeneral(Added, false));
            Assert.Equal("0", TestMachine.DeviceFlag(Added));
        }
    }
}
