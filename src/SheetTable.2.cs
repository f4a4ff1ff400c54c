namespace brabeBex
{
    internal partial class SheetTable
    {
        /// <summary>
        /// Reads one cell of a sheet range at its own bounds, which may start at 0 or 1.
        /// </summary>
        private static object GetCellValue(object[,] data, int row, int column)
        {
            return data[row, column];
        }
    }
}
