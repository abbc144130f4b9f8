/*
 * Maps each ModelPatient record to a fixed 55-column CSV layout for CsvHelper, with each column's
 * position set by Index. Custom converters turn values into text: dates as day-first strings,
 * flags as labels, and care processes as their enum names. A missing date, an absent care process
 * and an undated smoking status are all written as empty cells. The constructor reads a
 * practice-to-PCN table from an XML file once. Each row's PCN column is then looked up in that
 * table by surgery code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using _Scripts.Scriptables.Enums;
using _Scripts.Scriptables.Models;
using CsvHelper.Configuration;

namespace _Scripts.Utilities
{
    public class ModelPatientClassMap : ClassMap<ModelPatient>
    {
        /// <summary>
        /// Maps a practice code to a tuple of its PCN name and list size. Only the PCN name is read
        /// by the shown code.
        /// </summary>
        private Dictionary<string, Tuple<string, int>> _practices;


        public ModelPatientClassMap()
        {
            // Loaded before any column map, so the PCN converter always has a table to read. The
            // converter is only called later, when rows are written.
            _practices = loadPractices();

            Map(m => m.NHSNumber).Index(0);
            // The PCN is not stored on the record; it is derived from SurgeryCode through the
            // practices table.
            Map(m => m.PCN).Convert(c => returnPCN(c.Value.SurgeryCode)).Index(1);
            Map(m => m.SurgeryCode).Name("Organisation Code").Index(2);
            Map(m => m.SurgeryName).Index(3);
            Map(m => m.EmisNo).Index(4);
            Map(m => m.Title).Index(5);
            Map(m => m.FirstName).Index(6);
            Map(m => m.SurName).Index(7);
            Map(m => m.FullName).Index(8);
            Map(m => m.Age).Index(9);
            // Date of birth is written day-first, like every other date column.
            Map(m => m.DateOfBirth).Convert(r => r.Value.DateOfBirth.ToString("dd/MM/yyyy")).Index(10);
            Map(m => m.Gender).Convert(row => row.Value.Gender.ToString()).Index(11);
            Map(m => m.HouseNameFlat).Index(12);
            Map(m => m.Street).Index(13);
            Map(m => m.Locality).Index(14);
            Map(m => m.Town).Index(15);
            Map(m => m.County).Index(16);
            Map(m => m.Postcode).Index(17);
            Map(m => m.HomeTelephone).Index(18);
            Map(m => m.Mobile).Index(19);
            Map(m => m.WorkTelephone).Index(20);
            // Passing false makes a new member map instead of reusing the index-4 map, so EmisNo
            // is written a second time in column 21.
            Map(m => m.EmisNo, false).Index(21);
            Map(m => m.Email).Index(22);
            Map(m => m.IsHousebound).Convert(r => r.Value.IsHousebound ? "Housebound" : string.Empty).Index(23);
            // The cell holds the number of list entries, so a repeated process is counted each
            // time.
            Map(m => m.CareProcesses).Name("NoOfCareProcessDone").Convert(r => r.Value.CareProcesses.Count.ToString())
                .Index(24);
            // The score is rounded to two places via its string form, e.g. 3.14159 becomes "3.14";
            // float.Parse uses the current culture, so the string must match that culture's
            // decimal separator. The rounded score is written with a point, like every other number.
            Map(m => m.RiskScoreFromCareProcesses).Name("RiskScore")
                .Convert(r => Math.Round(float.Parse(r.Value.RiskScoreFromCareProcesses.ToString()), 2).ToString(CultureInfo.InvariantCulture))
                .Index(25);
            // Each care-process column holds the process's enum name when the patient's list
            // contains it, and is otherwise empty.
            Map(m => m.Hba1C.CareProcess).Name("Hba1c")
                .Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.Hba1C)).Index(26);
            Map(m => m.BloodPressure.CareProcess).Name("BP")
                .Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.BloodPressure)).Index(27);
            Map(m => m.Cholesterol.CareProcess).Name("Cholesterol")
                .Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.Cholesterol)).Index(28);
            Map(m => m.Renal.CareProcess).Name("Renal").Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.Renal))
                .Index(29);
            Map(m => m.Urine.CareProcess).Name("Albumin").Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.Urine))
                .Index(30);
            Map(m => m.FootCheck.CareProcess).Name("FootCheck")
                .Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.FootCheck)).Index(31);
            Map(m => m.Bmi.CareProcess).Name("BMI").Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.BMI))
                .Index(32);
            Map(m => m.Smoking.CareProcess).Name("SmokingStatus")
                .Convert(r => returnProcess(r.Value.CareProcesses, CareProcess.SmokingStatus)).Index(33);
            Map(m => m.Diagnosis.Date).Name("DateOfDiagnosis").Convert(r => returnDate(r.Value.Diagnosis.Date)).Index(34);
            Map(m => m.Hba1C.Details.Value).Name("Hba1cValue").Index(35);
            Map(m => m.Hba1C.Details.Date).Name("Hba1cDate").Convert(r => returnDate(r.Value.Hba1C.Details.Date)).Index(36);
            Map(m => m.BloodPressure.Details.Item1.Value).Name("SystolicValue").Index(37);
            Map(m => m.BloodPressure.Details.Item1.Date).Name("SystolicDate")
                .Convert(r => returnDate(r.Value.BloodPressure.Details.Item1.Date)).Index(38);
            Map(m => m.BloodPressure.Details.Item2.Value).Name("DiastolicValue").Index(39);
            Map(m => m.BloodPressure.Details.Item2.Date).Name("DiastolicDate")
                .Convert(r => returnDate(r.Value.BloodPressure.Details.Item2.Date)).Index(40);
            Map(m => m.Cholesterol.Details.Value).Name("CholValue").Index(41);
            Map(m => m.Cholesterol.Details.Date).Name("CholDate").Convert(r => returnDate(r.Value.Cholesterol.Details.Date))
                .Index(42);
            Map(m => m.Cholesterol.QRISK.Value).Name("QriskValue").Index(43);
            Map(m => m.Cholesterol.QRISK.Date).Name("QriskDate").Convert(r => returnDate(r.Value.Cholesterol.QRISK.Date))
                .Index(44);
            Map(m => m.Renal.EGFR.Value).Name("eGFRDValue").Index(45);
            Map(m => m.Renal.EGFR.Date).Name("eGFRDate").Convert(r => returnDate(r.Value.Renal.EGFR.Date)).Index(46);
            Map(m => m.Urine.ACR.Value).Name("ACRValue").Index(47);
            Map(m => m.Urine.ACR.Date).Name("ACRDate").Convert(r => returnDate(r.Value.Urine.ACR.Date)).Index(48);
            Map(m => m.FootCheck.Details.Value).Name("FootCheckValue").Index(49);
            Map(m => m.FootCheck.Details.Date).Name("FootCheckDate").Convert(r => returnDate(r.Value.FootCheck.Details.Date))
                .Index(50);
            Map(m => m.Bmi.Details.Value).Name("BmiValue").Index(51);
            Map(m => m.Bmi.Details.Date).Name("BmiDate").Convert(r => returnDate(r.Value.Bmi.Details.Date)).Index(52);
            Map(m => m.Smoking.Date).Name("SmokingDateDate").Convert(r => returnDate(r.Value.Smoking.Date)).Index(53);
            // Blank whenever the smoking date is unset, whatever the status holds.
            Map(m => m.Smoking.Status).Name("SmokingStatus")
                .Convert(r => returnSmokingStatus(r.Value.Smoking.Date, r.Value.Smoking.Status)).Index(54);
        }

        /// <summary>
        /// Reads every Practice element under each PCN element, keyed by its PracticeCode
        /// attribute. If the file is absent, it returns an empty table, and every PCN cell then
        /// reads "Can't Find PCN".
        /// </summary>
        private Dictionary<string, Tuple<string, int>> loadPractices()
        {
            var practices = new Dictionary<string, Tuple<string, int>>();

            // Resolved against the application's base directory rather than the working directory.
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DiabetesEight_Data", "StreamingAssets",
                "Practices.xml");
            if (!File.Exists(filePath)) return practices;

            var doc = XDocument.Load(filePath);
            doc.Descendants("PCN").ToList().ForEach(pcn =>
            {
                pcn.Descendants("Practice").ToList().ForEach(s =>
                {
                    var surgeryCode = s.Attribute("PracticeCode").Value;
                    // int.Parse throws if ListSize is not an integer, which aborts construction of
                    // the map.
                    var listSize = int.Parse(s.Attribute("ListSize").Value);
                    // Add throws on a repeated PracticeCode. A missing attribute makes .Value
                    // throw on null.
                    practices.Add(surgeryCode, Tuple.Create(pcn.Attribute("Name").Value, listSize));
                });
            });
            return practices;
        }

        private string returnPCN(string practiceCode)
        {
            // Lookup is an exact, case-sensitive match on the code. A null code would throw in
            // ContainsKey.
            return _practices.ContainsKey(practiceCode) ? _practices[practiceCode].Item1 : "Can't Find PCN";
        }

        private string returnSmokingStatus(DateTime date, SmokingStatus status)
        {
            // The date decides whether a status is shown, so a patient with no recorded smoking
            // date gets an empty cell.
            return date == default(DateTime) ? string.Empty : status.ToString();
        }

        private string returnProcess(List<CareProcess> processes, CareProcess process)
        {
            // For example, a list holding Hba1C yields Hba1C.ToString() for the Hba1c column and
            // an empty string for every absent process.
            return processes.Contains(process) ? process.ToString() : string.Empty;
        }

        private string returnDate(DateTime date)
        {
            // default(DateTime), 01/01/0001, marks a missing reading and becomes an empty cell.
            // Any other date, such as 5 March 2021, is written as "05/03/2021".
            return date == default(DateTime) ? string.Empty : date.ToString("dd/MM/yyyy");
        }
    }
}
