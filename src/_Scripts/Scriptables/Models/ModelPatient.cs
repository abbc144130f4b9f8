/*
 * Collects one patient's demographics, contact details and latest care-process results into a
 * single object that ImportCSV fills row by row. The constructor creates every nested model and
 * the CareProcesses list up front, so the importer can write into fields such as
 * Hba1C.Details.Value without allocating them first.
 */
using _Scripts.Scriptables.Enums;
using System;
using System.Collections.Generic;

namespace _Scripts.Scriptables.Models
{
    public class ModelPatient
    {
        public ModelPatient()
        {
            Diagnosis = new ModelEvent();
            ReviewDone = new ModelValue();
            BloodPressure = new ModelBloodPressure();
            Hba1C = new ModelHBA1C();
            Bmi = new ModelBMI();
            Cholesterol = new ModelCholesterol();
            FootCheck = new ModelFootCheck();
            Renal = new ModelRenal();
            Smoking = new ModelSmokingStatus();
            Urine = new ModelUrine();
            CareProcesses = new List<CareProcess>();
        }
        public string SurgeryName { get; set; }
        public string SurgeryCode { get; set; }
        public string PCN { get; set; }
        public int EmisNo { get; set; }
        public string NHSNumber { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string SurName { get; set; }
        /// <summary>
        /// ImportCSV sets this after its initialiser by joining Title, FirstName and SurName with
        /// single spaces.
        /// </summary>
        public string FullName { get; set; }
        public int Age { get; set; }
        public DateTime DateOfBirth { get; set; }
        public PatientGender Gender { get; set; }
        public string HouseNameFlat { get; set; }
        public string Street { get; set; }
        public string Locality { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        public string HomeTelephone { get; set; }
        public string Mobile { get; set; }
        public string WorkTelephone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// True when the importer finds any text in the housebound column.
        /// </summary>
        public bool IsHousebound { get; set; }
        /// <summary>
        /// Sum of colour points from the scored readings, divided once the row is fully read by a
        /// factor based on CareProcesses.Count.
        /// </summary>
        public float RiskScoreFromCareProcesses { get; set; }
        public ModelEvent Diagnosis { get; set; }
        public ModelValue ReviewDone { get; set; }
        public ModelBloodPressure BloodPressure { get; set; }
        public ModelHBA1C Hba1C { get; set; }
        public ModelBMI Bmi { get; set; }
        public ModelCholesterol Cholesterol { get; set; }
        public ModelFootCheck FootCheck { get; set; }
        public ModelRenal Renal { get; set; }
        public ModelSmokingStatus Smoking { get; set; }
        public ModelUrine Urine { get; set; }
        /// <summary>
        /// Care processes with usable data, one entry each per row, so its Count drives the risk
        /// score scaling.
        /// </summary>
        public List<CareProcess> CareProcesses { get; set; }
    }
}
