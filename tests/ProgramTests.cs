/*
 * Runs PrintConfig and USBMonitor against a printer attached by UsbTests.AttachPrinter under
 * UpdataBatDevice's ids. The tests check which fields are written, how serial numbers are cut to
 * digits, what survives a reconnect with or without saving, and which device-change messages
 * reconnect. Each printer test attaches first and checks the progress callback against the number
 * of fields taking part.
 */
using System;
using System.Windows.Forms;
using TestUSBConnnect;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PrintConfig and USBMonitor on the libusb stand-in with UpdataBatDevice's ids.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Formats each id as four lowercase hex digits joined by a colon; for example, 0x1a2b and
        /// 0x3c4d give "1a2b:3c4d".
        /// </summary>
        static readonly string Ids = string.Format("{0:x4}:{1:x4}", UpdataBatDevice.Vid, UpdataBatDevice.Pid);

        /// <summary>
        /// Fields a test never wrote are expected to read back as defaults, so each printer test
        /// begins by attaching here.
        /// </summary>
        static void ConnectNewPrinter()
        {
            UsbTests.AttachPrinter(Ids);
            USBMonitor.CheckDevice();
            Assert.NotNull(USBMonitor.MyUsbDevice);
        }

        /// <summary>
        /// Each caller passes four non-null fields, so the progress callback must end at 4; NewPC
        /// is returned because the write rewrites its serial number.
        /// </summary>
        static PrintConfig Written(PrintConfig NewPC, bool save, projectType pt)
        {
            int progress = 0;
            PrintConfig pc = new PrintConfig { SetValue = i => progress = i };
            Assert.True(pc.WriteConfig(NewPC, save, pt));
            Assert.Equal(4, progress);
            return NewPC;
        }

        [Fact]
        public void ReadsTheSerialNumberAndProductionDate()
        {
            ConnectNewPrinter();
            // With the Other model, the serial "SN 2026-001" is cut to its seven digits, with no
            // padding.
            Written(new PrintConfig("SN 2026-001", "2026-12-13", "x", "y", null, null, null, null, null, null, null, null, null), true, projectType.Other);
            USBMonitor.CheckDevice();
            int progress = 0;
            PrintConfig pc = new PrintConfig { SetValue = i => progress = i };
            // This overload reads only the serial number and date, so progress ends at 2 and
            // Website stays null.
            Assert.True(pc.ReadConfig(projectType.Other));
            Assert.Equal("2026001", pc.SerialNum);
            Assert.Equal("2026-12-13", pc.PD);
            Assert.Null(pc.Website);
            Assert.Equal(2, progress);
        }

        [Fact]
        public void WrittenAndSavedSettingsReadBackAfterReconnect()
        {
            ConnectNewPrinter();
            PrintConfig NewPC = Written(new PrintConfig("AB-123 45", null, null, "品牌", null, null, null, null, "1", null, null, "3", null), true, projectType.X301);
            // X301 keeps the digits 12345; read back, they are padded to 12 characters with seven
            // more, "\r\n\r\n\r\n\r".
            Assert.Equal("12345", NewPC.SerialNum);
            USBMonitor.CheckDevice();
            int progress = 0;
            // Empty strings mark the six fields to read and nulls are skipped; PasswordEnable was
            // never written, yet it reads "0".
            PrintConfig pc = new PrintConfig("", null, "", "", null, null, null, "", "", null, null, "", null) { SetValue = i => progress = i };
            Assert.True(pc.ReadConfig());
            Assert.Equal("12345\r\n\r\n\r\n\r", pc.SerialNum);
            Assert.Equal("", pc.Website);
            Assert.Equal("品牌", pc.Brand);
            Assert.Equal("0", pc.PasswordEnable);
            Assert.Equal("1", pc.BluetoothEnable);
            Assert.Equal("3", pc.Blackness);
            Assert.Null(pc.PD);
            Assert.Null(pc.Quality);
            Assert.Equal(6, progress);
        }

        [Fact]
        public void UnsavedSettingsAreGoneAfterTheRestart()
        {
            ConnectNewPrinter();
            Written(new PrintConfig(null, null, "www.example.cn", "品牌", null, null, null, null, null, null, "1", "9", null), false, projectType.Other);
            // There is no reconnect here, yet with save false the written website and blackness
            // already read back as "" and "0".
            PrintConfig pc = new PrintConfig(null, null, "", null, null, null, null, null, null, null, null, "", null);
            Assert.True(pc.ReadConfig());
            Assert.Equal("", pc.Website);
            Assert.Equal("0", pc.Blackness);
        }

        [Fact]
        public void ARefusedFieldStopsTheWriteAndKeepsTheStoredValue()
        {
            ConnectNewPrinter();
            PrintConfig NewPC = new PrintConfig(null, null, "www.a-very-long-example-site.cn", null, null, null, null, null, null, null, null, null, null);
            // The long website is refused and the write returns false, and a read shows the stored
            // value still empty; the non-numeric blackness is refused too.
            Assert.False(new PrintConfig().WriteConfig(NewPC, true, projectType.Other));
            NewPC.Website = "";
            Assert.True(NewPC.ReadConfig());
            Assert.Equal("", NewPC.Website);
            NewPC.Website = null;
            NewPC.Blackness = "dark";
            Assert.False(new PrintConfig().WriteConfig(NewPC, true, projectType.Other));
        }

        [Fact]
        public void DeviceChangeWithWParam7Reconnects()
        {
            UsbTests.AttachPrinter("");
            USBMonitor.CheckDevice();
            Assert.Null(USBMonitor.MyUsbDevice);
            UsbTests.AttachPrinter(Ids);
            Message other = Message.Create(IntPtr.Zero, USBMonitor.WM_DEVICECHANGE, (IntPtr)USBMonitor.DBT_DEVICEARRIVAL, IntPtr.Zero);
            Message paint = Message.Create(IntPtr.Zero, 15, (IntPtr)USBMonitor.DBT_DEVNODES_CHANGED, IntPtr.Zero);
            Message change = Message.Create(IntPtr.Zero, USBMonitor.WM_DEVICECHANGE, (IntPtr)USBMonitor.DBT_DEVNODES_CHANGED, IntPtr.Zero);
            // A device-change message with the arrival code, and another message kind with the
            // nodes-changed code, both return false and leave MyUsbDevice null; only the matching
            // pair reconnects.
            Assert.False(USBMonitor.ScanUDisk(ref other));
            Assert.False(USBMonitor.ScanUDisk(ref paint));
            Assert.Null(USBMonitor.MyUsbDevice);
            Assert.True(USBMonitor.ScanUDisk(ref change));
            Assert.True(new PrintConfig().ReadConfig(projectType.X301));
        }

        [Fact]
        public void WithoutAPrinterReadAndWriteFail()
        {
            UsbTests.AttachPrinter("");
            USBMonitor.CheckDevice();
            // With no printer attached, both read overloads and a write fail.
            Assert.False(new PrintConfig("", null).ReadConfig());
            Assert.False(new PrintConfig().ReadConfig(projectType.X301));
            Assert.False(new PrintConfig().WriteConfig(new PrintConfig(null, "2026"), false, projectType.Other));
        }
    }
}
