/*
 * Saves the active design to an XML design file, opens such a file again, and imports the older
 * key=value design format. Saving copies the active filter's spec, stages and parts into an
 * XElement tree. Opening goes the other way through ReadDesign, which builds a new Filter, and
 * then DesignEngine computes its curves. Spec numbers are copied by reflection through SpecFields,
 * so those names must match double properties of FilterSpec. Each load path builds a fresh Filter
 * and gives it to the main view only after reading succeeds, and each successful save or load
 * records the file in Settings.Default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Properties;

namespace FilterPro.Presenter.Design
{
    public partial class DesignPresenter
    {
        #region Design Files

        // A design file (.fpd), numbers written by XmlConvert (invariant culture, round trip):
        // <FilterDesign Version="1" Type=".." Response=".." Topology=".." ResistorTolerance=".." CapacitorTolerance="..">
        //   <Name>..</Name> <Notes>..</Notes>                         (each only when not null)
        //   <Spec NumberOfPoles=".." ForcePoles=".." Gain=".." ... /> (the SpecFields below)
        //   <Stage Number=".." Topology=".." Gain=".." Frequency=".." Q=".." GBW=".." Bandwidth="..">
        //     <Resistor ID="R1" Value="ohms" PartNumber=".." Description=".." Manufacturer=".."/>
        //     <Capacitor ID="C1" Value="farads" .../>
        //   </Stage> ...
        // </FilterDesign>
        // The curves are not stored; DiskLocation and IsFilterSaved come from where the file is.
        private const string DesignFileVersion = "1";

        /// <summary>
        /// The FilterSpec numbers by property name: the attributes of a design file's Spec element and the
        /// keys of a 2.0 file.
        /// </summary>
        private static readonly string[] SpecFields =
        {
            "Gain", "PassbandRipple", "CornerFrequencyAttenuation", "StopbandAttenuation", "PassbandFrequency", "CenterFrequency",
            "StopbandFrequency", "PassbandBandwidth", "StopbandBandwidth", "PhaseDelay", "PhaseShift"
        };

        /// <summary>
        /// Writes the open design to fileName, overwriting it.
        /// </summary>
        public void SerializeDesignToDisk(string fileName)
        {
            Filter filter = _mainView.ActiveFilter;
            FilterSpec spec = filter.filterSpec;
            // The XElement constructor skips null content, so a null Name, Notes or part attribute
            // is simply left out of the file. Part values are read through StageCircuit.Value, and
            // doubles are written in XmlConvert's invariant form.
            var root = new XElement("FilterDesign",
                new XAttribute("Version", DesignFileVersion),
                new XAttribute("Type", filter.filterType),
                new XAttribute("Response", filter.filterResponse),
                new XAttribute("Topology", filter.filterTopology),
                new XAttribute("ResistorTolerance", filter.resistorTolerance),
                new XAttribute("CapacitorTolerance", filter.capacitorTolerance),
                filter.filterName == null ? null : new XElement("Name", filter.filterName),
                filter.Notes == null ? null : new XElement("Notes", filter.Notes),
                new XElement("Spec",
                    new XAttribute("NumberOfPoles", spec.NumberOfPoles),
                    new XAttribute("ForcePoles", spec.ForcePoles),
                    SpecFields.Select(name => new XAttribute(name, SpecProperty(name).GetValue(spec, null)))),
                filter.filterStageList.Select(stage => new XElement("Stage",
                    new XAttribute("Number", stage.FilterStageNumber),
                    new XAttribute("Topology", stage.FilterStageTopology),
                    new XAttribute("Gain", stage.FilterStageGain),
                    new XAttribute("Frequency", stage.FilterStageFrequency),
                    new XAttribute("Q", stage.FilterStageQ),
                    new XAttribute("GBW", stage.FilterStageGBW),
                    new XAttribute("Bandwidth", stage.FilterStageBandwidth),
                    stage.ElementList.Select(element => new XElement(element is Resistor ? "Resistor" : "Capacitor",
                        new XAttribute("ID", element.ID),
                        new XAttribute("Value", StageCircuit.Value(stage, element.ID)),
                        element.PartNumber == null ? null : new XAttribute("PartNumber", element.PartNumber),
                        element.Description == null ? null : new XAttribute("Description", element.Description),
                        element.Manufacturer == null ? null : new XAttribute("Manufacturer", element.Manufacturer))))));
            // Entitized line breaks keep the "\r\n" of the notes through a load.
            using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize }))
            {
                root.Save(writer);
            }
            // Settings change only after Save returns, so a write that throws leaves the
            // remembered file name and open flag as they were.
            Settings.Default.DesignFileName = fileName;
            Settings.Default.IsDesignOpen = true;
        }

        /// <summary>
        /// Opens a design file. A file that does not read as a design throws InvalidDataException with
        /// Resources.INVALID_DESIGN_FILE as its message, and the open design stays.
        /// </summary>
        public void DeserializeDesignFromDisk(string fileName)
        {
            Filter filter;
            try
            {
                // Malformed XML, a missing attribute, an unknown enum name and a failure while
                // computing curves all end up as the one InvalidDataException below. Nothing
                // outside this method has changed by then.
                filter = ReadDesign(XDocument.Load(fileName).Root);
                DesignEngine.ComputeCurves(filter);
            }
            catch (Exception ex)
            {
                throw new InvalidDataException(Resources.INVALID_DESIGN_FILE, ex);
            }
            // The path, saved flag, settings and view are set only after reading and curve
            // computation both succeeded.
            filter.DiskLocation = fileName;
            filter.IsFilterSaved = true;
            Settings.Default.DesignFileName = fileName;
            Settings.Default.IsDesignOpen = true;
            _mainView.ActiveFilter = filter;
        }

        /// <summary>
        /// Opens a 2.0 design file (.fpf): "key=value" lines naming the spec (README lists the keys). The
        /// design is synthesised again and has no file yet, so Save asks for a new .fpd.
        /// </summary>
        public void Migrate20DesignFile(string fileName)
        {
            FilterSpec spec = new FilterSpec();
            FilterType type;
            FilterResponse response;
            FilterTopology topology;
            try
            {
                // Keys match without regard to case, and a repeated key keeps its last value. For
                // example, "gain = 2" followed by "Gain=3" leaves Gain as "3".
                var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in File.ReadAllLines(fileName).Select(text => text.Trim()))
                {
                    // Lines are trimmed first, so blank lines and lines starting with '#' or ';'
                    // are skipped as comments even when indented.
                    if (line.Length > 0 && line[0] != '#' && line[0] != ';')
                    {
                        // A line without '=' fails in Substring, so the file does not read.
                        int separator = line.IndexOf('=');
                        // For "Gain = 2.5" the separator is 5, which gives key "Gain" and value
                        // "2.5". Only the first '=' splits the line, so any later '=' stays in the
                        // value.
                        values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                    }
                }
                // A missing Type, Response or Topology key throws KeyNotFoundException, which the
                // catch below wraps. Enum names are matched without regard to case.
                type = (FilterType)Enum.Parse(typeof(FilterType), values["Type"], true);
                response = (FilterResponse)Enum.Parse(typeof(FilterResponse), values["Response"], true);
                topology = (FilterTopology)Enum.Parse(typeof(FilterTopology), values["Topology"], true);
                // Spec numbers are optional, and a field without a key keeps the value a new
                // FilterSpec starts with. Numbers must use the invariant culture, so "2,5" fails
                // to parse.
                foreach (string name in SpecFields.Where(values.ContainsKey))
                {
                    SetSpecValue(spec, name, double.Parse(values[name], NumberStyles.Float, CultureInfo.InvariantCulture));
                }
                string order;
                // FilterOrder is set only when an Order key is present.
                if (values.TryGetValue("Order", out order))
                {
                    spec.FilterOrder = int.Parse(order, NumberStyles.Integer, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                throw new InvalidDataException(Resources.INVALID_DESIGN_FILE, ex);
            }
            // The engine's own errors (a spec it cannot meet) are readable as they are.
            Filter filter = DesignEngine.Synthesize(spec, type, response, topology);
            filter.DiskLocation = string.Empty;
            filter.IsFilterSaved = false;
            Settings.Default.DesignFileName = string.Empty;
            Settings.Default.IsDesignOpen = true;
            _mainView.ActiveFilter = filter;
        }

        /// <summary>
        /// Builds a Filter from the root element without computing its curves. Every failure here
        /// throws, and DeserializeDesignFromDisk turns it into InvalidDataException. Numbers are
        /// read through the XAttribute casts, which parse the XmlConvert form that
        /// SerializeDesignToDisk writes.
        /// </summary>
        private static Filter ReadDesign(XElement root)
        {
            // A different root name, or any Version other than the current one (a missing Version
            // included), rejects the file before anything else is read.
            if (root.Name != "FilterDesign" || (string)root.Attribute("Version") != DesignFileVersion)
            {
                throw new InvalidDataException();
            }
            // Name and Notes stay null when their elements are absent, which matches the writer
            // leaving them out when null.
            var filter = new Filter
            {
                filterType = ParseEnum<FilterType>(root.Attribute("Type")),
                filterResponse = ParseEnum<FilterResponse>(root.Attribute("Response")),
                filterTopology = ParseEnum<FilterTopology>(root.Attribute("Topology")),
                resistorTolerance = ParseEnum<StandardValuePrefferedValueSeries>(root.Attribute("ResistorTolerance")),
                capacitorTolerance = ParseEnum<StandardValuePrefferedValueSeries>(root.Attribute("CapacitorTolerance")),
                filterName = (string)root.Element("Name"),
                Notes = (string)root.Element("Notes")
            };
            XElement spec = root.Element("Spec");
            // The Spec element must be present and carry NumberOfPoles, ForcePoles and every
            // SpecFields attribute. Casting a missing attribute to int, bool or double throws.
            filter.filterSpec.NumberOfPoles = (int)spec.Attribute("NumberOfPoles");
            filter.filterSpec.ForcePoles = (bool)spec.Attribute("ForcePoles");
            foreach (string name in SpecFields)
            {
                SetSpecValue(filter.filterSpec, name, (double)spec.Attribute(name));
            }
            // Stages are added in file order, and their Number attributes are taken exactly as
            // written.
            foreach (XElement stage in root.Elements("Stage"))
            {
                var filterStage = new FilterStage
                {
                    FilterStageNumber = (int)stage.Attribute("Number"),
                    FilterStageTopology = ParseEnum<FilterTopology>(stage.Attribute("Topology")),
                    FilterStageGain = (double)stage.Attribute("Gain"),
                    FilterStageFrequency = (double)stage.Attribute("Frequency"),
                    FilterStageQ = (double)stage.Attribute("Q"),
                    FilterStageGBW = (double)stage.Attribute("GBW"),
                    FilterStageBandwidth = (double)stage.Attribute("Bandwidth")
                };
                // Every child of a Stage must be a Resistor or a Capacitor; any other element
                // rejects the whole file.
                foreach (XElement part in stage.Elements())
                {
                    if (part.Name != "Resistor" && part.Name != "Capacitor")
                    {
                        throw new InvalidDataException();
                    }
                    Element element = part.Name == "Resistor" ? new Resistor() : (Element)new Capacitor();
                    element.ID = (string)part.Attribute("ID");
                    // Part number, description and manufacturer are optional and stay null when
                    // absent, but Value is required by the double cast below.
                    element.PartNumber = (string)part.Attribute("PartNumber");
                    element.Description = (string)part.Attribute("Description");
                    element.Manufacturer = (string)part.Attribute("Manufacturer");
                    // Each value is stored as the element's resistance or capacitance, in the ohms
                    // or farads it was saved in.
                    SetElementValue(element, (double)part.Attribute("Value"));
                    filterStage.ElementList.Add(element);
                }
                filter.filterStageList.Add(filterStage);
            }
            return filter;
        }

        /// <summary>
        /// Parses the attribute text with case-sensitive matching. A missing attribute passes null,
        /// which Enum.Parse rejects with an exception.
        /// </summary>
        private static T ParseEnum<T>(XAttribute attribute)
        {
            return (T)Enum.Parse(typeof(T), (string)attribute);
        }

        /// <summary>
        /// Looks up a public FilterSpec property by name. SetSpecValue passes it a boxed double, so
        /// every SpecFields name must be a double property for loading to work.
        /// </summary>
        private static PropertyInfo SpecProperty(string name)
        {
            return typeof(FilterSpec).GetProperty(name);
        }

        private static void SetSpecValue(FilterSpec spec, string name, double value)
        {
            SpecProperty(name).SetValue(spec, value, null);
        }

        #endregion Design Files
    }
}
