/*
 * A dated, coded record with no numeric value; ImportCSV uses it for a patient's diagnosis.
 */
using _Scripts.Scriptables.Enums;
using System;

namespace _Scripts.Scriptables.Models
{
    public class ModelEvent
    {
        public CareProcess CareProcess { get; set; }
        public DateTime Date { get; set; }
        public string Term { get; set; }
        public string DescriptionID { get; set; }
    }
}
