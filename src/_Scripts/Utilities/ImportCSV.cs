/*
 * Reads a headed CSV export of patient rows with CsvHelper and turns each kept row into a
 * ModelPatient, addressing every field by column position rather than by header name.
 * ImportPatients opens the file and hands the reader to import, which loops over rows, fills
 * demographics, then reads fixed column groups of date, term, description id and value for each
 * care process. Each measured value is coloured by returnIndicator against hard-coded bounds, some
 * colours become points through returnScoreFromColour, and the summed points are scaled by how
 * many care processes were recorded. Both methods share _patients, which ImportPatients replaces
 * before import appends to it.
 */
using _Scripts.Scriptables.Enums;
using _Scripts.Scriptables.Models;
using CsvHelper;
using CsvHelper.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace _Scripts.Utilities
{
    public class ImportCSV
    {
        /// <summary>
        /// Backing list for Patients; it is public as well, so callers reach the same list either
        /// way.
        /// </summary>
        public List<ModelPatient> _patients;
        public List<ModelPatient> Patients
        {
            get
            {
                return _patients;
            }
            set
            {
                _patients = value;
            }
        }
        /// <summary>
        /// Returns an empty list when the path does not exist; otherwise every kept row in file
        /// order.
        /// </summary>
        public List<ModelPatient> ImportPatients(string LocationOfImportFile)
        {
            // Replacing the list rather than clearing it leaves a list returned by an earlier call
            // intact.
            _patients = new List<ModelPatient>();
            if (!File.Exists(LocationOfImportFile))
            {
                return _patients;
            }
            // en-GB culture governs CsvHelper parsing; rows made only of blank or whitespace
            // fields are skipped, and MissingFieldFound set to null stops CsvHelper raising its
            // missing-field error when a row is shorter than an index asks for.
            using (var reader = new StreamReader(LocationOfImportFile))
            using (var csv = new CsvReader(reader, new CsvConfiguration(CultureInfo.CreateSpecificCulture("en-GB"))
            {
                ShouldSkipRecord = args => args.Row.Parser.Record.All(string.IsNullOrWhiteSpace),
                IgnoreBlankLines = true,
                HasHeaderRecord = true,
                MissingFieldFound = null,
            }))
            {
                // This first Read consumes the header row; import then reads by column index, so
                // header names are not consulted and a reordered export would land in the wrong
                // fields.
                csv.Read();
                import(csv);
            }
            return _patients;
        }

        /// <summary>
        /// Reads every remaining row and appends kept patients to _patients; the returned list is
        /// that same object, and ImportPatients ignores the return value.
        /// </summary>
        List<ModelPatient> import(CsvReader csv)
        {
            // Scratch date shared by all care-process blocks; each block reassigns it before
            // reading it.
            DateTime tempDate = new DateTime();
            // Each iteration advances to the next data row; whitespace-only rows were already
            // skipped by ShouldSkipRecord.
            while (csv.Read())
            {
                // Both dates are parsed before any patient is built so the row can be dropped
                // early.
                DateTime tDiagnosisdate = Helpers.CheckDateTime(csv.GetField<string>(20));
                DateTime tHousebounddate = Helpers.CheckDateTime(csv.GetField<string>(23));
                // Drops the row when the diagnosis date falls after the point three months before
                // now and the housebound date parses to the fixed date this method treats as no
                // date. Example: a diagnosis dated one month ago with no usable housebound date is
                // skipped; the same diagnosis with a usable housebound date is kept.
                if (tDiagnosisdate > DateTime.Now.AddMonths(-3) && tHousebounddate == new DateTime(1890, 1, 1))
                {
                    continue;
                }
                // Empty text fields become placeholders such as NoSurgeryName or NoNHSNo, or stay
                // empty for address and contact fields; NHSNumber has whitespace removed, and
                // Gender is Male only for the exact text Male, so an empty or differently cased
                // value becomes Female.
                ModelPatient tempPatient = new ModelPatient
                {
                    SurgeryName = csv.GetField<string>(0) == string.Empty ? "NoSurgeryName" : csv.GetField<string>(0),
                    SurgeryCode = csv.GetField<string>(1) == string.Empty ? "NoSurgeryCode" : csv.GetField<string>(1),
                    EmisNo = Helpers.CheckifInt(csv.GetField<string>(2)),
                    NHSNumber = csv.GetField<string>(3) == string.Empty ? "NoNHSNo" : Helpers.RemoveWhitespace(csv.GetField<string>(3)),
                    Title = csv.GetField<string>(4) == string.Empty ? "NoTitle" : csv.GetField<string>(4),
                    FirstName = csv.GetField<string>(5) == string.Empty ? "NoFirstName" : csv.GetField<string>(5),
                    SurName = csv.GetField<string>(6) == string.Empty ? "NoSurName" : csv.GetField<string>(6),
                    FullName = "",
                    Age = Helpers.CheckifInt(csv.GetField<string>(7)),
                    DateOfBirth = Helpers.CheckDateTime(csv.GetField<string>(8)),
                    Gender = csv.GetField<string>(9) == "Male" ? PatientGender.Male : PatientGender.Female,
                    HouseNameFlat = csv.GetField<string>(10) == string.Empty ? "" : csv.GetField<string>(10),
                    Street = csv.GetField<string>(11) == string.Empty ? "" : csv.GetField<string>(11),
                    Locality = csv.GetField<string>(12) == string.Empty ? "" : csv.GetField<string>(12),
                    Town = csv.GetField<string>(13) == string.Empty ? "" : csv.GetField<string>(13),
                    County = csv.GetField<string>(14) == string.Empty ? "" : csv.GetField<string>(14),
                    Postcode = csv.GetField<string>(15) == string.Empty ? "" : csv.GetField<string>(15),
                    HomeTelephone = csv.GetField<string>(16) == string.Empty ? "" : csv.GetField<string>(16),
                    Mobile = csv.GetField<string>(17) == string.Empty ? "" : csv.GetField<string>(17),
                    WorkTelephone = csv.GetField<string>(18) == string.Empty ? "" : csv.GetField<string>(18),
                    Email = csv.GetField<string>(19) == string.Empty ? "" : csv.GetField<string>(19)
                };

                // Built after the initialiser because it needs the finished fields, so
                // placeholders flow through: Title empty, FirstName A, SurName B gives NoTitle A
                // B.
                tempPatient.FullName = $"{tempPatient.Title} {tempPatient.FirstName} {tempPatient.SurName}";

                // Diagnosis, columns 20 to 22 for date, term and description id; it is neither
                // added to CareProcesses nor scored.
                if (csv.GetField<string>(20) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(20));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Diagnosis.Date = tempDate;
                        tempPatient.Diagnosis.Term = csv.GetField<string>(21) == string.Empty ? "" : csv.GetField<string>(21);
                        tempPatient.Diagnosis.DescriptionID = csv.GetField<string>(22) == string.Empty ? "" : csv.GetField<string>(22);
                    }
                }

                // HbA1c group, columns 26 to 29 for date, term, description id and value. This and
                // the later groups share one pattern: skip when the date column is empty or parses
                // to the fixed date, copy the fields, record the care process, set bounds, colour
                // the value and, for some groups, add its points.
                if (csv.GetField<string>(26) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(26));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Hba1C.Details.Date = tempDate;
                        tempPatient.Hba1C.Details.Term = csv.GetField<string>(27) == string.Empty ? "" : csv.GetField<string>(27);
                        tempPatient.Hba1C.Details.DescriptionID = csv.GetField<string>(28) == string.Empty ? "" : csv.GetField<string>(28);
                        tempPatient.Hba1C.Details.Value = Helpers.CheckifFloat(csv.GetField<string>(29));
                        tempPatient.Hba1C.CareProcess = CareProcess.Hba1C;
                        // Added without a Contains check because this is the only place Hba1C can
                        // be added for a row.
                        tempPatient.CareProcesses.Add(CareProcess.Hba1C);
                        // Bounds example: 70 is at or above 65, so red for 25 points; 60 is yellow
                        // for 10; 50 is at or below 53, so green for 5.
                        tempPatient.Hba1C.Details.LowerRange = 53;
                        tempPatient.Hba1C.Details.UpperRange = 65;
                        // The Indicator has to be set before scoring, because
                        // returnScoreFromColour reads the colour, not the value.
                        tempPatient.Hba1C.Details.Indicator = returnIndicator(tempPatient.Hba1C.Details.Value, tempPatient.Hba1C.Details.LowerRange, tempPatient.Hba1C.Details.UpperRange);
                        tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempPatient.Hba1C.Details.Indicator);
                    }
                }

                // Blood pressure, columns 30 to 33 for systolic and 35 to 37 for diastolic, both
                // stamped with the single date from column 30.
                if (csv.GetField<string>(30) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(30));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        var tempSystolic = new ModelValue
                        {
                            Date = tempDate,
                            Term = csv.GetField<string>(31) == string.Empty ? "" : csv.GetField<string>(31),
                            DescriptionID = csv.GetField<string>(32) == string.Empty ? "" : csv.GetField<string>(32),
                            Value = Helpers.CheckifFloat(csv.GetField<string>(33)),
                            LowerRange = 151,
                            UpperRange = 181
                        };
                        tempSystolic.Indicator = returnIndicator(tempSystolic.Value, tempSystolic.LowerRange, tempSystolic.UpperRange);
                        // Only the systolic reading (bounds 151 and 181) adds to the score; the
                        // diastolic reading is coloured but adds nothing.
                        tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempSystolic.Indicator);

                        // Takes the date from column 30 rather than a column of its own.
                        var tempDiastolic = new ModelValue
                        {
                            Date = tempDate,
                            Term = csv.GetField<string>(35) == string.Empty ? "" : csv.GetField<string>(35),
                            DescriptionID = csv.GetField<string>(36) == string.Empty ? "" : csv.GetField<string>(36),
                            Value = Helpers.CheckifFloat(csv.GetField<string>(37)),
                            LowerRange = 91,
                            UpperRange = 111
                        };
                        tempDiastolic.Indicator = returnIndicator(tempDiastolic.Value, tempDiastolic.LowerRange, tempDiastolic.UpperRange);

                        // Both readings replace the empty Tuple from the constructor, keeping
                        // systolic in Item1 and diastolic in Item2.
                        tempPatient.BloodPressure.Details = new Tuple<ModelValue, ModelValue>(tempSystolic, tempDiastolic);
                        tempPatient.BloodPressure.CareProcess = CareProcess.BloodPressure;
                        tempPatient.CareProcesses.Add(CareProcess.BloodPressure);
                    }
                }

                // Main cholesterol group, columns 38 to 41, scored against bounds 5 and 6.6: 6
                // falls between them, so yellow for 10 points.
                if (csv.GetField<string>(38) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(38));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Cholesterol.Details.Date = tempDate;
                        tempPatient.Cholesterol.Details.Term = csv.GetField<string>(39) == string.Empty ? "" : csv.GetField<string>(39);
                        tempPatient.Cholesterol.Details.DescriptionID = csv.GetField<string>(40) == string.Empty ? "" : csv.GetField<string>(40);
                        tempPatient.Cholesterol.Details.Value = Helpers.CheckifFloat(csv.GetField<string>(41));
                        tempPatient.Cholesterol.CareProcess = CareProcess.Cholesterol;            
                        // The guard matters because the LDL group below can also add Cholesterol
                        // for the same row.
                        if (!tempPatient.CareProcesses.Contains(CareProcess.Cholesterol))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.Cholesterol);
                        }
                        tempPatient.Cholesterol.Details.LowerRange = 5;
                        tempPatient.Cholesterol.Details.UpperRange = 6.6f;
                        tempPatient.Cholesterol.Details.Indicator = returnIndicator(tempPatient.Cholesterol.Details.Value, tempPatient.Cholesterol.Details.LowerRange, tempPatient.Cholesterol.Details.UpperRange);
                        tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempPatient.Cholesterol.Details.Indicator);
                    }
                }

                // QRISK, columns 42 to 45, is coloured against bounds 10 and 20 but adds no points
                // and records no care process, so it leaves both the sum and the divisor
                // unchanged.
                if (csv.GetField<string>(42) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(42));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Cholesterol.QRISK.Date = tempDate;
                        tempPatient.Cholesterol.QRISK.Term = csv.GetField<string>(43) == string.Empty ? "" : csv.GetField<string>(43);
                        tempPatient.Cholesterol.QRISK.DescriptionID = csv.GetField<string>(44) == string.Empty ? "" : csv.GetField<string>(44);
                        tempPatient.Cholesterol.QRISK.Value = Helpers.CheckifFloat(csv.GetField<string>(45));
                        tempPatient.Cholesterol.QRISK.LowerRange = 10;
                        tempPatient.Cholesterol.QRISK.UpperRange = 20;
                        tempPatient.Cholesterol.QRISK.Indicator = returnIndicator(tempPatient.Cholesterol.QRISK.Value, tempPatient.Cholesterol.QRISK.LowerRange, tempPatient.Cholesterol.QRISK.UpperRange);
                    }
                }

                // LDL, columns 46 to 49, records Cholesterol as a care process but adds no points,
                // so it can raise the divisor without raising the sum.
                if (csv.GetField<string>(46) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(46));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Cholesterol.LDL.Date = tempDate;
                        tempPatient.Cholesterol.LDL.Term = csv.GetField<string>(47) == string.Empty ? "" : csv.GetField<string>(47);
                        tempPatient.Cholesterol.LDL.DescriptionID = csv.GetField<string>(48) == string.Empty ? "" : csv.GetField<string>(48);
                        tempPatient.Cholesterol.LDL.Value = Helpers.CheckifFloat(csv.GetField<string>(49));
                        tempPatient.Cholesterol.CareProcess = CareProcess.Cholesterol;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.Cholesterol))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.Cholesterol);
                        }
                        // With both bounds at 3 the upper test in returnIndicator runs first, so 3
                        // or more is red, anything below is green, and yellow cannot occur.
                        tempPatient.Cholesterol.LDL.LowerRange = 3;
                        tempPatient.Cholesterol.LDL.UpperRange = 3;
                        tempPatient.Cholesterol.LDL.Indicator = returnIndicator(tempPatient.Cholesterol.LDL.Value, tempPatient.Cholesterol.LDL.LowerRange, tempPatient.Cholesterol.LDL.UpperRange);
                    }
                }

                // eGFR, columns 50 to 53, scored against bounds 15 and 60: 70 is red for 25
                // points, 40 yellow for 10, 10 green for 5.
                if (csv.GetField<string>(50) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(50));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Renal.EGFR.Date = tempDate;
                        tempPatient.Renal.EGFR.Term = csv.GetField<string>(51) == string.Empty ? "" : csv.GetField<string>(51);
                        tempPatient.Renal.EGFR.DescriptionID = csv.GetField<string>(52) == string.Empty ? "" : csv.GetField<string>(52);
                        tempPatient.Renal.EGFR.Value = Helpers.CheckifFloat(csv.GetField<string>(53));
                        tempPatient.Renal.CareProcess = CareProcess.Renal;                        
                        // Guard shared with the creatinine group, which can also add Renal.
                        if (!tempPatient.CareProcesses.Contains(CareProcess.Renal))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.Renal);
                        }
                        tempPatient.Renal.EGFR.LowerRange = 15;
                        tempPatient.Renal.EGFR.UpperRange = 60;
                        tempPatient.Renal.EGFR.Indicator = returnIndicator(tempPatient.Renal.EGFR.Value, tempPatient.Renal.EGFR.LowerRange, tempPatient.Renal.EGFR.UpperRange);
                        tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempPatient.Renal.EGFR.Indicator);
                    }
                }

                // Creatinine, columns 54 to 57, is coloured against 103 and 300 but adds no
                // points.
                if (csv.GetField<string>(54) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(54));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Renal.Creatinine.Date = tempDate;
                        tempPatient.Renal.Creatinine.Term = csv.GetField<string>(55) == string.Empty ? "" : csv.GetField<string>(55);
                        tempPatient.Renal.Creatinine.DescriptionID = csv.GetField<string>(56) == string.Empty ? "" : csv.GetField<string>(56);
                        tempPatient.Renal.Creatinine.Value = Helpers.CheckifFloat(csv.GetField<string>(57));
                        tempPatient.Renal.CareProcess = CareProcess.Renal;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.Renal))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.Renal);
                        }
                        tempPatient.Renal.Creatinine.LowerRange = 103;
                        tempPatient.Renal.Creatinine.UpperRange = 300;
                        tempPatient.Renal.Creatinine.Indicator = returnIndicator(tempPatient.Renal.Creatinine.Value, tempPatient.Renal.Creatinine.LowerRange, tempPatient.Renal.Creatinine.UpperRange);
                    }
                }

                // Urine ACR, columns 58 to 61, scored against bounds 3 and 30: 2 is green for 5
                // points, 31 red for 25.
                if (csv.GetField<string>(58) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(58));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Urine.ACR.Date = tempDate;
                        tempPatient.Urine.ACR.Term = csv.GetField<string>(59) == string.Empty ? "" : csv.GetField<string>(59);
                        tempPatient.Urine.ACR.DescriptionID = csv.GetField<string>(60) == string.Empty ? "" : csv.GetField<string>(60);
                        tempPatient.Urine.ACR.Value = Helpers.CheckifFloat(csv.GetField<string>(61));
                        tempPatient.Urine.CareProcess = CareProcess.Urine;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.Urine))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.Urine);
                        }
                        tempPatient.Urine.ACR.LowerRange = 3;
                        tempPatient.Urine.ACR.UpperRange = 30;
                        tempPatient.Urine.ACR.Indicator = returnIndicator(tempPatient.Urine.ACR.Value, tempPatient.Urine.ACR.LowerRange, tempPatient.Urine.ACR.UpperRange);
                        tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempPatient.Urine.ACR.Indicator);
                    }
                }

                // Albumin, columns 62 to 65, stores its value and bounds and records Urine, but
                // its Indicator keeps the default colour and it adds no points.
                if (csv.GetField<string>(62) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(62));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Urine.Albumin.Date = tempDate;
                        tempPatient.Urine.Albumin.Term = csv.GetField<string>(63) == string.Empty ? "" : csv.GetField<string>(63);
                        tempPatient.Urine.Albumin.DescriptionID = csv.GetField<string>(64) == string.Empty ? "" : csv.GetField<string>(64);
                        tempPatient.Urine.Albumin.Value = Helpers.CheckifFloat(csv.GetField<string>(65));
                        tempPatient.Urine.CareProcess = CareProcess.Urine;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.Urine))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.Urine);
                        }
                        tempPatient.Urine.Albumin.LowerRange = 20;
                        tempPatient.Urine.Albumin.UpperRange = 300;
                        
                    }
                }

                // Foot check, columns 66 to 68; no value column is read.
                if (csv.GetField<string>(66) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(66));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.FootCheck.Details.Date = tempDate;
                        tempPatient.FootCheck.Details.Term = csv.GetField<string>(67) == string.Empty ? "" : csv.GetField<string>(67);
                        tempPatient.FootCheck.Details.DescriptionID = csv.GetField<string>(68) == string.Empty ? "" : csv.GetField<string>(68);
                        // The fixed value 1 is at or below the lower bound 5, so every recorded
                        // foot check is green and adds 5 points.
                        tempPatient.FootCheck.Details.Value = 1;
                        tempPatient.FootCheck.CareProcess = CareProcess.FootCheck;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.FootCheck))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.FootCheck);
                        }
                        tempPatient.FootCheck.Details.LowerRange = 5;
                        tempPatient.FootCheck.Details.UpperRange = 10;
                        tempPatient.FootCheck.Details.Indicator = returnIndicator(tempPatient.FootCheck.Details.Value, tempPatient.FootCheck.Details.LowerRange, tempPatient.FootCheck.Details.UpperRange);
                        tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempPatient.FootCheck.Details.Indicator);
                    }
                }

                // BMI, columns 70 to 73, scored against bounds 25 and 40: 42 is red for 25 points,
                // 30 yellow for 10, 22 green for 5.
                if (csv.GetField<string>(70) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(70));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Bmi.Details.Date = tempDate;
                        tempPatient.Bmi.Details.Term = csv.GetField<string>(71) == string.Empty ? "" : csv.GetField<string>(71);
                        tempPatient.Bmi.Details.DescriptionID = csv.GetField<string>(72) == string.Empty ? "" : csv.GetField<string>(72);
                        tempPatient.Bmi.Details.Value = Helpers.CheckifFloat(csv.GetField<string>(73));
                        tempPatient.Bmi.CareProcess = CareProcess.BMI;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.BMI))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.BMI);
                        }
                        tempPatient.Bmi.Details.LowerRange = 25;
                        tempPatient.Bmi.Details.UpperRange = 40;
                        tempPatient.Bmi.Details.Indicator = returnIndicator(tempPatient.Bmi.Details.Value, tempPatient.Bmi.Details.LowerRange, tempPatient.Bmi.Details.UpperRange);
                        tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempPatient.Bmi.Details.Indicator);
                    }
                }

                // Smoking groups start at columns 74, 78, 82 and 86 for smoker, ex-smoker, never
                // smoked and non-smoker; each usable one overwrites Date, Status and Indicator, so
                // the last in that column order wins whichever date is latest.
                if (csv.GetField<string>(74) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(74));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Smoking.Date = tempDate;
                        tempPatient.Smoking.CareProcess = CareProcess.SmokingStatus;                        
                        // Guard needed because up to four smoking groups can record SmokingStatus
                        // for one row.
                        if (!tempPatient.CareProcesses.Contains(CareProcess.SmokingStatus))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.SmokingStatus);
                        }
                        // Smoker is red and ex-smoker yellow, worth 25 and 10 when scored after
                        // the last group.
                        tempPatient.Smoking.Status = SmokingStatus.Smoker;
                        tempPatient.Smoking.Indicator = Color.red;
                    }
                }

                if (csv.GetField<string>(78) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(78));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Smoking.Date = tempDate;
                        tempPatient.Smoking.CareProcess = CareProcess.SmokingStatus;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.SmokingStatus))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.SmokingStatus);
                        }
                        tempPatient.Smoking.Status = SmokingStatus.ExSmoker;
                        tempPatient.Smoking.Indicator = Color.yellow;
                    }
                }

                if (csv.GetField<string>(82) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(82));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Smoking.Date = tempDate;
                        tempPatient.Smoking.CareProcess = CareProcess.SmokingStatus;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.SmokingStatus))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.SmokingStatus);
                        }
                        tempPatient.Smoking.Status = SmokingStatus.NeverSmoked;
                        // The same green returnIndicator uses for its lower colour, so never
                        // smoked scores 5.
                        tempPatient.Smoking.Indicator = new Color32(0, 153, 76, 255);
                    }
                }

                if (csv.GetField<string>(86) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(86));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Smoking.Date = tempDate;
                        tempPatient.Smoking.CareProcess = CareProcess.SmokingStatus;                        
                        if (!tempPatient.CareProcesses.Contains(CareProcess.SmokingStatus))
                        {
                            tempPatient.CareProcesses.Add(CareProcess.SmokingStatus);
                        }
                        tempPatient.Smoking.Status = SmokingStatus.NonSmoker;
                        // Blue is set only for this status and scores 0.1.
                        tempPatient.Smoking.Indicator = Color.blue;
                    }
                }

                // Scored once after all four groups so only the winning status counts; with none
                // recorded, Indicator is still the all-zero default, which matches no case and
                // adds 0.
                tempPatient.RiskScoreFromCareProcesses += returnScoreFromColour(tempPatient.Smoking.Indicator);

                // Pack years: the date in column 90 gates the value read from column 93.
                if (csv.GetField<string>(90) != string.Empty)
                {
                    tempDate = Helpers.CheckDateTime(csv.GetField<string>(90));
                    if (tempDate != new DateTime(1890, 1, 1))
                    {
                        tempPatient.Smoking.PackYears = Helpers.CheckifFloat(csv.GetField<string>(93));
                    }
                }

                // Any text in column 94 marks the patient housebound; no date parsing happens
                // here.
                if (csv.GetField<string>(94) != string.Empty)
                {
                    tempPatient.IsHousebound = true;
                }

                #region calc riskscorefromcareprocesses
                // Scales the summed points by the number of recorded care processes: up to four
                // divide by count times 1.12, more than four by count times 0.85. Example: HbA1c
                // red 25, cholesterol yellow 10 and smoker red 25 give 60 over three processes, so
                // 60 / 3.36 ≈ 17.86; six processes summing 60 give 60 / 5.1 ≈ 11.76.
                float careProcessCount = tempPatient.CareProcesses.Count;
                if (careProcessCount == 0)
                {
                    // Avoids dividing by zero; the sum is already 0 here because every block that
                    // adds points also adds a care process.
                    tempPatient.RiskScoreFromCareProcesses = 0;
                }
                else if (careProcessCount <= 4)
                {
                    // The int count times a float gives a float divisor, for example 2.24 for two
                    // processes.
                    tempPatient.RiskScoreFromCareProcesses /= (tempPatient.CareProcesses.Count * 1.12f);
                }
                else if (careProcessCount > 4)
                {
                    tempPatient.RiskScoreFromCareProcesses /= (tempPatient.CareProcesses.Count * 0.85f);
                }
                #endregion

                // Rows whose EmisNo comes back as 0 from Helpers.CheckifInt are dropped after all
                // the work above.
                if (tempPatient.EmisNo != 0)
                {
                    _patients.Add(tempPatient);
                }
            }
            // The shared list, which is empty if every row was skipped or dropped.
            return _patients;
        }
        /// <summary>
        /// Checks the upper bound first: a value at or above UpperRange is red, at or below
        /// LowerRange is the custom green (0, 153, 76), and anything strictly between is yellow.
        /// The upper-first order settles ties when both bounds are equal.
        /// </summary>
        Color returnIndicator(float Value, float LowerRange, float UpperRange)
        {
            if (Value >= UpperRange)
                return Color.red;
            else if (Value <= LowerRange)
                return new Color32(0, 153, 76, 255);
            else
                return Color.yellow;
        }
        /// <summary>
        /// Maps an indicator colour back to points: red 25, yellow 10, the custom green 5, blue
        /// 0.1, and 0 for any other colour, including the all-zero default.
        /// </summary>
        float returnScoreFromColour(Color colour)
        {
            // Color is a struct, so the cases use when-guards with Unity's == operator instead of
            // constant patterns; the Color32 green converts to Color before the comparison.
            switch (colour)
            {
                case Color color when colour == Color.red:
                    return 25;
                case Color color when colour == Color.yellow:
                    return 10;
                case Color color when colour == new Color32(0, 153, 76, 255):
                    return 5;
                case Color color when colour == Color.blue:
                    return 0.1f;
                default:
                    return 0;
            }
        }
    }
}
