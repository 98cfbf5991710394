// The example host: does the host program's part, no more. It runs the white colour-temperature
// overwrite step as the capture flow does, then opens the image-quality panel on a saved mode.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Interface;
using Common.Params;
using ImageQualityEngine.Collection;
using ImageQualityEngine.MVVM;
using Newtonsoft.Json;
using SI.ControllerMode.Equipment;
using Singleton;

namespace Example
{
    /// <summary>
    /// Main runs the overwrite step to completion before it builds the panel, because
    /// RunWhiteOverwrite blocks until the step's callback fires.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The panel's view model creates WPF brushes, and WPF objects need a single-threaded
        /// apartment thread.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // The coordinates are parsed with the invariant culture, so "0.3127" reads the same on
            // a comma-decimal system. With fewer than two arguments both fall back to 0.3127 and
            // 0.329, and a single argument is ignored.
            double x = args.Length >= 2 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 0.3127;
            double y = args.Length >= 2 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 0.329;
            RunWhiteOverwrite(x, y);
            RunPanel();
        }

        private static void RunWhiteOverwrite(double x, double y)
        {
            var step = new ColorTempOverwriteCollection();
            // The step is prepared with no step before it and with the target white x and y as its
            // parameters.
            step.InitCollect(null, x, y);
            // The event holds this thread until the callback signals it, since the callback may
            // run on another thread.
            using (var done = new ManualResetEventSlim())
            {
                step.StartCollectAsync((ICollectable collectable, object result, string message) =>
                {
                    // The cast expects the step's result to be a MeasureInfo.
                    var white = (MeasureInfo)result;
                    Console.WriteLine("White overwrite: " + collectable.CollectState + ", x " + white.X + ", y " + white.Y + ", " + message);
                    done.Set();
                });
                // The wait has no timeout, so Main stays here until the callback has run.
                done.Wait();
            }
        }

        /// <summary>
        /// Needs WPF: the panel's view model creates brushes.
        /// </summary>
        private static void RunPanel()
        {
            // Adds one controller to the shared selection list, which NormalSingleton creates on
            // first use.
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Add(new Equipment { Name = "Controller 1" });

            // A saved mode as a loaded project holds it: the JSON text of its key and record.
            var measured = new ColorGamut
            {
                RedPoint = new OneColorPoint { X = 0.69, Y = 0.3, Lum = 809.06 },
                GreenPoint = new OneColorPoint { X = 0.17, Y = 0.73, Lum = 1796.57 },
                BluePoint = new OneColorPoint { X = 0.13, Y = 0.08, Lum = 291.38 },
                WhitePoint = new OneColorPoint { X = 0.3128, Y = 0.3292, Lum = 2897.01 },
            };
            // The same gamut serves as both measured and target, so GetICCgamutCoverge on this
            // record gives 1 for both the utilisation and the coverage.
            var record = new ImageEngineCollectInfo
            {
                ColorGamutInfo = new LEDColorGamutInfo { LEDColorGamnut = measured, TargetColorGamnut = measured, Time = DateTime.Now.ToString() },
            };
            // Key and record are stored as JSON text, in the form that a project file leaves in
            // ChipListImageQuality.
            CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[JsonConvert.SerializeObject(new CollectModel { ModeName = "Mode1", CollectHz = 60 })] = JsonConvert.SerializeObject(record);

            var panel = new ImageQualityRight_VM { IsSelect = true };
            // A new CollectModel with the same ModeName and CollectHz as the stored key.
            panel.Init(new CollectModel { ModeName = "Mode1", CollectHz = 60 });
            // First throws when ColourGamut_ItemSource holds no item whose Key is 1.
            panel.SelectColourGamut = panel.ColourGamut_ItemSource.First(item => item.Key == 1);

            Console.WriteLine("ColorCoverage: " + panel.ColorCoverage);
            Console.WriteLine("ColorUtilizationRate: " + panel.ColorUtilizationRate);
            Console.WriteLine("ColorTemptureValue: " + panel.ColorTemptureValue);
            // Line breaks are replaced with spaces so that the value prints on one line.
            Console.WriteLine("WhiteDotCoordinate: " + panel.WhiteDotCoordinate.Replace("\r\n", " "));
        }
    }
}
