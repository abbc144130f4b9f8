using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using _Scripts.Scriptables.Models;
using CsvHelper;

namespace _Scripts.Utilities
{
    /// <summary>
    /// Writes patients to SelectedPatients.csv on the desktop that ImportCSV reads from, in
    /// ModelPatientClassMap's layout; each export replaces the one before.
    /// </summary>
    public class ExportCSV
    {
        public void Export(List<ModelPatient> patients)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "SelectedPatients.csv");
            using (var writer = new StreamWriter(path))
            using (var csv = new CsvWriter(writer, CultureInfo.CreateSpecificCulture("en-GB")))
            {
                csv.Context.RegisterClassMap<ModelPatientClassMap>();
                csv.WriteRecords(patients);
            }
        }
    }
}
