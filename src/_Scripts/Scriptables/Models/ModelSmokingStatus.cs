/*
 * Holds smoking status, its date, pack years and a colour Indicator, which stays Unity's default
 * all-zero colour unless the importer sets it.
 */
using _Scripts.Scriptables.Enums;
using System;
using UnityEngine;

namespace _Scripts.Scriptables.Models
{
    public class ModelSmokingStatus
    {
        public ModelSmokingStatus()
        {
            CareProcess = CareProcess.SmokingStatus;
        }
        public DateTime Date { get; set; }
        public CareProcess CareProcess { get; set; }
        public SmokingStatus Status { get; set; }
        public float PackYears { get; set; }
        public Color Indicator { get; set; }
    }
}
