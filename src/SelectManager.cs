/*
 * Handles drag selection, key toggles and export of patient figures. Dragging with the left button
 * draws a box, and on release the previous selection regains its risk colours while every hero
 * inside the box turns navy and joins UnitManager's shared selection list. The R, Y and G keys
 * toggle the high, amber and low risk heroes inside the last box, or across all heroes when that
 * box holds none, and E exports the selected patients. Navy marks a selected figure, so the
 * toggles read selection state from the sprite colour.
 */
using CodeMonkey.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using _Scripts.Utilities;
using _Scripts.Scriptables.Models;

public class SelectManager : StaticInstance<SelectManager>
{
    [SerializeField] private Transform selectionAreaTransform;
    [SerializeField] private Vector3 _lowerLeftOfSelection;
    [SerializeField] private Vector3 _upperRightOfSelection;
    Vector3 _startPosition;
    protected override void Awake()
    {
        // The box stays hidden until a left press starts a drag.
        selectionAreaTransform.gameObject.SetActive(false);
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(0)) // If I have pressed left mouse button
        {
            selectionAreaTransform.gameObject.SetActive(true);
            _startPosition = UtilsClass.GetMouseWorldPosition(); // Gets my position where i clicked
        }
        if (Input.GetMouseButton(0)) // If holding left mouse button down
        {
            Vector3 CurrentMousePos = UtilsClass.GetMouseWorldPosition();
            // Min and max keep the box right whichever way the mouse is dragged. Example: start
            // (2,5) and mouse (1,3) give lower left (1,3) and upper right (2,5).
            Vector3 LowerLeft = new Vector3(Mathf.Min(_startPosition.x, CurrentMousePos.x), Mathf.Min(_startPosition.y, CurrentMousePos.y));
            Vector3 UpperRight = new Vector3(Mathf.Max(_startPosition.x, CurrentMousePos.x), Mathf.Max(_startPosition.y, CurrentMousePos.y));
            selectionAreaTransform.position = LowerLeft;
            // Scale is the drag's width and height times 100; a drag of 2 by 1 world units gives a
            // scale of (200, 100).
            selectionAreaTransform.localScale = (UpperRight - LowerLeft) * 100;
            
        }
        if (Input.GetMouseButtonUp(0)) // When i let go of left mouse button
        {
            selectionAreaTransform.gameObject.SetActive(false);
            Debug.Log(UtilsClass.GetMouseWorldPosition().ToString() + " " + _startPosition.ToString());
            // OverlapAreaAll accepts any two opposite corners, so the unsorted start and end
            // points work as they are.
            Collider2D[] collider2DArray = Physics2D.OverlapAreaAll(_startPosition, UtilsClass.GetMouseWorldPosition());
            Debug.Log("########");
            // The release box is stored so later R, Y and G presses act on it; these fields hold
            // the raw start and end points, not sorted corners.
            _lowerLeftOfSelection = _startPosition;
            _upperRightOfSelection = UtilsClass.GetMouseWorldPosition();
            if(UnitManager.Instance.ListOfSelectedPatients == null)
            {
                // Creates the shared list if SpawnHeroes has not already made one.
                UnitManager.Instance.ListOfSelectedPatients = new List<HeroUnitBase>();
            }
        
            // Each figure from the previous selection gets its risk colour back before the list is
            // cleared for the new box.
            foreach (HeroUnitBase u in UnitManager.Instance.ListOfSelectedPatients)
            {
                u.SpriteRenderer.color = UnitManager.Instance.GetColourFromRiskScore(u.Patient.RiskScoreFromCareProcesses);
            }
            UnitManager.Instance.ListOfSelectedPatients.Clear();

            foreach (Collider2D collider2D in collider2DArray)
            {
                HeroUnitBase heroUnitBase = collider2D.GetComponent<HeroUnitBase>();
                if(heroUnitBase != null)
                {
                    // Navy marks a selected figure; the key toggles below read selection from this
                    // exact colour.
                    heroUnitBase.SpriteRenderer.color = new Color32(0, 0, 128, 255);
                    UnitManager.Instance.ListOfSelectedPatients.Add(heroUnitBase);
                    Debug.Log(collider2D.gameObject.GetComponent<HeroUnitBase>().Patient.FullName);
                }
                
            }
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            List<HeroUnitBase> allUnits = UnitManager.Instance.GetUnitsofType<HeroUnitBase>();
            List<HeroUnitBase> selectedUnits = getobjectsInSelection();

            foreach (HeroUnitBase u in allUnits)
            {
                // When the last box holds no heroes, every hero in the scene is a candidate.
                if (selectedUnits.Contains(u) || selectedUnits.Count == 0)
                {
                    // Above HighRiskThreshold is the red band of GetColourFromRiskScore.
                    if (u.Patient.RiskScoreFromCareProcesses > UnitManager.Instance.HighRiskThreshold)
                    {
                        // A navy figure is deselected and set back to red, and any other colour
                        // selects it, so a figure picked by the drag flips out on the first press.
                        if (u.SpriteRenderer.color == new Color32(0, 0, 128, 255))
                        {

                            UnitManager.Instance.ListOfSelectedPatients.Remove(u);
                            u.SpriteRenderer.color = new Color32(133, 33, 24, 255);
                        }
                        else
                        {
                            UnitManager.Instance.ListOfSelectedPatients.Add(u);
                            u.SpriteRenderer.color = new Color32(0, 0, 128, 255);
                        }
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Y))
        {
            List<HeroUnitBase> allUnits = UnitManager.Instance.GetUnitsofType<HeroUnitBase>();
            List<HeroUnitBase> selectedUnits = getobjectsInSelection();

            foreach (HeroUnitBase u in allUnits)
            {
                if (selectedUnits.Contains(u) || selectedUnits.Count == 0)
                {
                    // Between the two thresholds, both included: the amber band.
                    if (u.Patient.RiskScoreFromCareProcesses <= UnitManager.Instance.HighRiskThreshold && u.Patient.RiskScoreFromCareProcesses >= UnitManager.Instance.LowRiskThreshold)
                    {

                        // Same toggle as R, restoring the amber colour when deselecting.
                        if (u.SpriteRenderer.color == new Color32(0, 0, 128, 255))
                        {

                            UnitManager.Instance.ListOfSelectedPatients.Remove(u);
                            u.SpriteRenderer.color = new Color32(181, 170, 100, 255);
                        }
                        else
                        {
                            UnitManager.Instance.ListOfSelectedPatients.Add(u);
                            u.SpriteRenderer.color = new Color32(0, 0, 128, 255);
                        }
                    }

                }
            }
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            List<HeroUnitBase> allUnits = UnitManager.Instance.GetUnitsofType<HeroUnitBase>();
            List<HeroUnitBase> selectedUnits = getobjectsInSelection();

            foreach (HeroUnitBase u in allUnits)
            {
                if (selectedUnits.Contains(u) || selectedUnits.Count == 0)
                {
                    // Below the low threshold but above 0, so zero-score figures, shown black,
                    // are never toggled here.
                    if (u.Patient.RiskScoreFromCareProcesses < UnitManager.Instance.LowRiskThreshold && u.Patient.RiskScoreFromCareProcesses > 0)
                    {

                        // Same toggle, restoring green; these colours match GetColourFromRiskScore
                        // so a deselected figure looks as it did before.
                        if (u.SpriteRenderer.color == new Color32(0, 0, 128, 255))
                        {

                            UnitManager.Instance.ListOfSelectedPatients.Remove(u);
                            u.SpriteRenderer.color = new Color32(53, 111, 53, 255);
                        }
                        else
                        {
                            UnitManager.Instance.ListOfSelectedPatients.Add(u);
                            u.SpriteRenderer.color = new Color32(0, 0, 128, 255);
                        }
                    }

                }
            }
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
           
            // Collects the patient records behind the selected figures, in list order, and hands
            // them to ExportCSV.
            List<ModelPatient> modelPatients = UnitManager.Instance.ListOfSelectedPatients.Select(u => u.Patient).ToList();
            new ExportCSV().Export(modelPatients);
        }
    }
    private List<HeroUnitBase> getobjectsInSelection()
    {
        List<HeroUnitBase> selectedHeroUnits = new List<HeroUnitBase>();
        // The physics query reruns on the stored box, so heroes that have moved in or out since
        // the release are counted where they stand now.
        Collider2D[] collider2DArray = Physics2D.OverlapAreaAll(_lowerLeftOfSelection, _upperRightOfSelection);
        foreach (Collider2D collider2D in collider2DArray)
        {
            HeroUnitBase heroUnitBase = collider2D.GetComponent<HeroUnitBase>();
            if (heroUnitBase != null)
            {
                selectedHeroUnits.Add(heroUnitBase);
            }
        }
        return selectedHeroUnits;
    }
}
