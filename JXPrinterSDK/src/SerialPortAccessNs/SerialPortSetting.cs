/*
 * Holds serial port parameters for DeviceAccessSP, which accepts only this type; they are set only
 * through the constructor, whose defaults are 9600 baud, no parity, 8 data bits and one stop bit.
 */
using System.IO.Ports;

namespace JXPrinterSDK.SerialPortAccessNs
{
  public class SerialPortSetting : IDeviceAccessSetting
  {
    public string PortName { get; private set; }

    public int BaudRate { get; private set; }

    public Parity Parity { get; private set; }

    public int DataBits { get; private set; }

    public StopBits StopBits { get; private set; }

    public SerialPortSetting(string portName, int baudRate = 9600, Parity parity = Parity.None, int dataBits = 8, StopBits stopBits = StopBits.One)
    {
      PortName = portName;
      BaudRate = baudRate;
      Parity = parity;
      DataBits = dataBits;
      StopBits = stopBits;
    }
  }
}
