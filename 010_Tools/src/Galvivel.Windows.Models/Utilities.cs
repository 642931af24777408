namespace Galvivel.Windows.Models.Utilities { }
