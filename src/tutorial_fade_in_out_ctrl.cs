/*
 * Fades a tutorial panel in, holds it until a condition chosen by currentProgress is met, then
 * fades it out and reports the step to tutorialCtrl. Fade-in adds deltaTime to alpha and takes
 * about one second; fade-out subtracts twice that and takes about half a second. Steps 9, 10 and
 * 11 pass the click wait at once. The other steps need a mouse button first, then their own extra
 * condition if they have one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class tutorial_fade_in_out_ctrl : MonoBehaviour {

    public int currentProgress;
    bool checkingLowerTable;
    bool isPlanksSelected;
	// Use this for initialization
	IEnumerator Start ()
    {
        CanvasGroup cg = transform.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        while (cg.alpha < 1)
        {
            cg.alpha += Time.deltaTime;
            yield return null;
        }


        if(currentProgress == 8)
        {
            tutorialCtrl.getInstance.tabelaInwentarza.GetComponent<Button>().interactable = true;
        }

        yield return new WaitUntil(() => Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || currentProgress == 9 || currentProgress == 10 || currentProgress == 11);

        if(currentProgress == 8)
        {
            // Step 8 waits for the full table to open before moving tabelaInwentarza under UIGry.
            yield return new WaitUntil(() => tutorialCtrl.getInstance.wholeTable.gameObject.activeInHierarchy);
            tutorialCtrl.getInstance.tabelaInwentarza.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
        }

        if(currentProgress == 9)
        {
            StartCoroutine("checkLowerTable");
            yield return new WaitUntil(() => checkingLowerTable);                  
        }

        if (currentProgress == 10)
        {
            StartCoroutine("checkLowerTable");
            // Step 10 starts the scan but waits instead for the full table to close.
            yield return new WaitUntil(() => !tutorialCtrl.getInstance.wholeTable.gameObject.activeInHierarchy);
            tutorialCtrl.getInstance.tabelaInwentarza.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
        }

        if (currentProgress == 11)
        {
            StartCoroutine("checkForPlankSelected");
            yield return new WaitUntil(() => isPlanksSelected);
        }

        if(currentProgress == 24)
        {
            yield return new WaitUntil(() => tutorialCtrl.getInstance.food.GetChild(0).GetChild(1).gameObject.activeInHierarchy);
        }

        if(currentProgress == 25)
        {
            yield return new WaitUntil(() => PlayerPrefs.GetInt("foodCount") == 0);
        }

        while (cg.alpha > 0)
        {
            cg.alpha -= 2*Time.deltaTime;
            yield return null;
        }

        tutorialCtrl.getInstance.progressData[currentProgress] = true;
        tutorialCtrl.getInstance.StartCoroutine("progressUpdated");
    }

    IEnumerator checkLowerTable()
    {

        // Slots are the children of downTable's first grandchild; a slot holder with more than one
        // child holds an item at index 1.
        Transform items = tutorialCtrl.getInstance.downTable.GetChild(0).GetChild(0);
        while(!checkingLowerTable)
        {
            // Each slot costs one frame, or two if it holds an item, plus one frame per pass, so
            // ten slots take 11 to 21 frames. A pass runs to its end even after the plank is
            // found.
            for (int i = 0; i < items.childCount; i++)
            {
                if(items.GetChild(i).GetChild(0).childCount > 1)
                {
                    if (items.GetChild(i).GetChild(0).GetChild(1).name == "item_deska_klocek")
                    {
                        checkingLowerTable = true;
                    }
                    yield return null;
                }
                yield return null;
            }

            yield return null;
        }
    }

    IEnumerator checkForPlankSelected()
    {

        Transform items = tutorialCtrl.getInstance.downTable.GetChild(0).GetChild(0);
        while (!isPlanksSelected)
        {
            for (int i = 0; i < items.childCount; i++)
            {
                if (items.GetChild(i).GetChild(0).childCount > 1)
                {
                    // Besides being present, the plank's slot Toggle must be on.
                    if (items.GetChild(i).GetChild(0).GetChild(1).name == "item_deska_klocek" && items.GetChild(i).GetComponent<Toggle>().isOn)
                    {
                        isPlanksSelected = true;

                    }
                    yield return null;
                }
                yield return null;
            }

            yield return null;
        }
    }
}
