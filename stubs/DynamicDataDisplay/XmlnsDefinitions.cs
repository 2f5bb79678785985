// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: its XAML namespace, mapped to the CLR
// namespace of the ChartPlotter the program's XAML declares.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]
