// Stand-in for the LED controller link: each command writes one line with its name and values
// to the console and answers success. No controller is driven.
using System;
using System.Linq;
using SI.ControllerMode.Equipment;

namespace ImageQuality
{
    /// <summary>
    /// The controller's answer; 0 is success.
    /// </summary>
    public enum CommandResult
    {
        Success = 0,
        Failed = 1,
    }

    public class ImageQualityCommon
    {
        public static ImageQualityCommon Instance { get; } = new ImageQualityCommon();

        public ImageQualityCommand ImageQualityCommand { get; } = new ImageQualityCommand();
    }

    public class ImageQualityCommand
    {
        /// <summary>
        /// The scan board's 512-byte parameter block: gamma 2.8 (byte 0), 107 gamma entries
        /// (byte 12), largest output 0xFFFF (bytes 93-94), gray depth 16 with a gamma curve (byte 473).
        /// A caller may replace it.
        /// </summary>
        public byte[] ScanBoardParamData { get; set; } = NewScanBoardParamData();

        private static byte[] NewScanBoardParamData()
        {
            var data = new byte[512];
            data[0] = 28;
            data[12] = 107;
            data[93] = 0xFF;
            data[94] = 0xFF;
            data[473] = 16;
            return data;
        }

        private static bool Sent(string name, params object[] values)
        {
            Console.WriteLine(name + " " + string.Join(" ", values.Select(v => v is Array a ? "[" + string.Join(",", a.Cast<object>()) + "]" : Convert.ToString(v))));
            return true;
        }

        public Tuple<bool, byte[]> ReadScanBoardCapabilityParamData(Equipment equipment)
        {
            Sent(nameof(ReadScanBoardCapabilityParamData), equipment.Name);
            return new Tuple<bool, byte[]>(true, ScanBoardParamData);
        }

        public CommandResult UpLoadColorAdjustCoefficient(bool isOpen, short[] coefficients)
        {
            Sent(nameof(UpLoadColorAdjustCoefficient), isOpen, coefficients);
            return CommandResult.Success;
        }

        public CommandResult Set18bitSwitc(byte[] data)
        {
            Sent(nameof(Set18bitSwitc), data);
            return CommandResult.Success;
        }

        public bool SendColorGamutIndex(int index) => Sent(nameof(SendColorGamutIndex), index);

        public bool SetGrayCoefficientEN(byte value) => Sent(nameof(SetGrayCoefficientEN), value);

        public bool SetGrayDepth(byte depth) => Sent(nameof(SetGrayDepth), depth);

        public bool Set18BitGammaTable(Tuple<byte[], byte[], byte[], byte[], byte[], byte[]> table) =>
            Sent(nameof(Set18BitGammaTable), table.Item1, table.Item2, table.Item3, table.Item4, table.Item5, table.Item6);

        public bool SetScannerXBitEN(bool enable) => Sent(nameof(SetScannerXBitEN), enable);

        public bool SetABLCoef(int coefficient, int max) => Sent(nameof(SetABLCoef), coefficient, max);

        public bool SetABLSwitch(bool open) => Sent(nameof(SetABLSwitch), open);

        public bool SetItmoSwitch(bool open) => Sent(nameof(SetItmoSwitch), open);

        public bool SetEdeSwitch(bool open) => Sent(nameof(SetEdeSwitch), open);

        public bool SetEdeGain(int gain) => Sent(nameof(SetEdeGain), gain);

        public bool SetRGBBrightness(Tuple<uint, uint, uint> brightness) =>
            Sent(nameof(SetRGBBrightness), brightness.Item1, brightness.Item2, brightness.Item3);
    }
}
