/*
 * Saves and opens design files through DesignPresenter while the thread culture is German, so any
 * value written with the current culture would show a decimal comma and fail to read back. xUnit
 * builds one instance per test, so each test gets its own temporary folder, and Dispose deletes
 * that folder and restores the culture. The tests cover a full round trip through a copied file,
 * the refusal of a file that is not a design, and the migration of a 2.0 key=value file into a new
 * design.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Design;
using FilterPro.Presenter.Properties;
using Xunit;

namespace FilterPro.Tests
{
    public class DesignFileTests : IDisposable
    {
        /// <summary>
        /// A Guid makes the folder unique to this test instance, and Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "fpd-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The culture is captured before the constructor switches it, so Dispose can put it back.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public DesignFileTests()
        {
            Directory.CreateDirectory(_folder);
            // A decimal comma must not reach the files.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void SavedDesignOpensAgainWithEveryValueAtThePathOpened()
        {
            StageEditTests.TestMainView view = StageEditTests.OpenSallenKeyLowPass(3);
            // The E12 series for capacitors must survive the file, while resistors are expected to
            // stay E96.
            view.Presenter.SetCapacitorTolerance("E12");
            Filter saved = view.ActiveFilter;
            // NaN must read back as NaN; the comparison below works on boxed values, and
            // double.Equals treats two NaNs as equal.
            saved.filterSpec.PhaseShift = double.NaN;
            saved.GetFilterStageByNumber(2).ElementList[0].PartNumber = "GRM188";
            string path = Path.Combine(_folder, "lp.fpd"), copy = Path.Combine(_folder, "copy of lp.fpd");
            // The target already holds other text, so saving has to replace it for the design to
            // read back.
            File.WriteAllText(path, "older content that is overwritten");

            view.Presenter.SerializeDesignToDisk(path);
            // Opening a copy shows that DiskLocation and the stored DesignFileName follow the path
            // opened, not the path written.
            File.Copy(path, copy);
            var reader = new StageEditTests.TestMainView();
            new DesignPresenter(reader).DeserializeDesignFromDisk(copy);

            Filter opened = reader.ActiveFilter;
            Assert.Equal(copy, opened.DiskLocation);
            Assert.True(opened.IsFilterSaved);
            Assert.Equal(copy, Settings.Default.DesignFileName);
            Assert.True(Settings.Default.IsDesignOpen);
            Assert.Equal(saved.filterType, opened.filterType);
            Assert.Equal(saved.filterResponse, opened.filterResponse);
            Assert.Equal(saved.filterTopology, opened.filterTopology);
            Assert.Equal(StandardValuePrefferedValueSeries.E96, opened.resistorTolerance);
            Assert.Equal(StandardValuePrefferedValueSeries.E12, opened.capacitorTolerance);
            Assert.Equal(saved.Notes, opened.Notes);
            Assert.Equal(saved.filterName, opened.filterName);
            // Every public FilterSpec property is compared, so any property the file format leaves
            // out fails here.
            foreach (var property in typeof(FilterSpec).GetProperties())
            {
                Assert.Equal(property.GetValue(saved.filterSpec, null), property.GetValue(opened.filterSpec, null));
            }
            Assert.Equal(saved.filterStageList.Count, opened.filterStageList.Count);
            foreach (FilterStage stage in saved.filterStageList)
            {
                FilterStage read = opened.GetFilterStageByNumber(stage.FilterStageNumber);
                Assert.Equal(stage.FilterStageGain, read.FilterStageGain);
                Assert.Equal(stage.FilterStageFrequency, read.FilterStageFrequency);
                Assert.Equal(stage.FilterStageQ, read.FilterStageQ);
                Assert.Equal(stage.FilterStageTopology, read.FilterStageTopology);
                // Element type, ID and part number must come back in the same order.
                Assert.Equal(stage.ElementList.Select(e => e.GetType().Name + e.ID + e.PartNumber), read.ElementList.Select(e => e.GetType().Name + e.ID + e.PartNumber));
                Assert.All(stage.ElementList, e => Assert.Equal(StageEditTests.Value(stage, e.ID), StageEditTests.Value(read, e.ID)));
            }
            // The response dictionaries must match key for key and value for value, which a
            // decimal comma or lost digits would break.
            Assert.Equal(saved.TransferFunction, opened.TransferFunction);
            Assert.Equal(saved.GroupDelay, opened.GroupDelay);
        }

        [Fact]
        public void FileThatIsNoDesignThrowsAndTheOpenDesignStays()
        {
            StageEditTests.TestMainView view = StageEditTests.OpenSallenKeyLowPass(2);
            Filter open = view.ActiveFilter;
            string path = Path.Combine(_folder, "notes.fpd");
            // A key=value line like the 2.0 format is not a design file; opening it must throw
            // with the resource message and leave the same Filter object active.
            File.WriteAllText(path, "Type=LowPass");

            var error = Assert.Throws<InvalidDataException>(() => view.Presenter.DeserializeDesignFromDisk(path));

            Assert.Equal(Resources.INVALID_DESIGN_FILE, error.Message);
            Assert.Same(open, view.ActiveFilter);
        }

        [Fact]
        public void FilterPro20FileBecomesADesignOfItsSpec()
        {
            string path = Path.Combine(_folder, "old.fpf");
            // The migration has to read a comment line, keys and values in other letter case, and
            // spaces around '='.
            File.WriteAllLines(path, new[]
            {
                "# 2.0 design",
                "Type=Highpass",
                "response = Chebyshev_1dB",
                "Topology=MFB",
                "Order=3",
                "Gain=2.5",
                "PassbandFrequency=1000",
                "CornerFrequencyAttenuation=-3",
                "StopbandFrequency=250",
                "StopbandAttenuation=-40"
            });
            var view = new StageEditTests.TestMainView();

            new DesignPresenter(view).Migrate20DesignFile(path);

            Filter filter = view.ActiveFilter;
            Assert.Equal(FilterType.HighPass, filter.filterType);
            Assert.Equal(FilterResponse.Chebyshev_1dB, filter.filterResponse);
            Assert.Equal(FilterTopology.MFB, filter.filterTopology);
            Assert.Equal(3, filter.filterSpec.NumberOfPoles);
            // The three poles are built as two stages.
            Assert.Equal(2, filter.filterStageList.Count);
            Assert.Equal(2.5, filter.filterSpec.Gain);
            Assert.Equal(1000, filter.filterSpec.PassbandFrequency);
            // An empty DiskLocation and an unsaved flag leave the migrated design unbound to the
            // 2.0 file.
            Assert.Equal("", filter.DiskLocation);
            Assert.False(filter.IsFilterSaved);
        }
    }
}
