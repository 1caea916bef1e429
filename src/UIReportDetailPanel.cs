using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIReportDetailPanel : MonoBehaviour
{
    /// <summary>
    /// Reference to the panel where the UI details will be placed.
    /// </summary>
    public Transform detailPanel;

    /// <summary>
    /// Prefab for outputing content which contains solely text.
    /// </summary>
    public GameObject prefabContentText;

    /// <summary>
    /// Prefab for outputing content which contains solely an image.
    /// </summary>
    public GameObject prefabContentImage;

    /// <summary>
    /// Prefab for outputing content which contains a horizontal mix of content.
    /// </summary>
    public GameObject prefabContentMixedHorizontal;

    /// <summary>
    /// Prefab for outputing content which contains a vertical mix of content.
    /// </summary>
    public GameObject prefabContentMixedVertical;

    /// <summary>
    /// A constant referring to how many times this will attempt to calculate the 
    /// screen width/distance between entries in the content panel before giving up. Each update loop causes 1 increment.
    /// Failed loading will usually be obvious, but this is a weird bug with Unity, and I've seen it fix itself
    /// if waited 5 extra frames.
    /// </summary>
    private const int MAXIMUM_VERIFY_ATTEMPTS = 25;

    private bool attemptVerification = false;
    private int verifyAttempts;
    private int scrollToIndex;

    /// <summary>
    /// This is essentially the same as the UIReportSummaryPanel. It spawns panels for each piece of info in an associated report.
    /// </summary>
    /// <param name="reportData">Reference to an InboxReport data.</param>
    public void AssignReport(InboxReport reportData)
    {
        List<InformationType> list = InformationArchive.inst.RetrieveAllInfoForMultipleKeys(reportData.attachedInfo);

        // counter gives each spawned child a name matching its index, which lines up with the
        // scroll index used by OpenToDetail.
        int counter = 0;

        foreach(InformationType iType in list)
        {
            Content c = iType.GetDetailedContent();
            GameObject obj = null;
            
            switch(c.type)
            {
                case ContentType.TEXT:
                    obj = Instantiate(prefabContentText, detailPanel);
                    obj.GetComponent<UIReportWindowDetail>().AssignTextContent(iType);
                    break;

                case ContentType.IMAGE:
                    obj = Instantiate(prefabContentImage, detailPanel);
                    obj.GetComponent<UIReportWindowDetail>().AssignImageContent(iType);
                    break;

                case ContentType.MIXED:
                    // MIXED content with any other orientation spawns nothing, leaving obj null.
                    if(c.orientation == ContentOrientation.HORIZONTAL)
                    {
                        obj = Instantiate(prefabContentMixedHorizontal, detailPanel);
                        obj.GetComponent<UIReportWindowDetail>().AssignMixedContent(iType);
                    }
                    else if(c.orientation == ContentOrientation.VERTICAL)
                    {
                        obj = Instantiate(prefabContentMixedVertical, detailPanel);
                        obj.GetComponent<UIReportWindowDetail>().AssignMixedContent(iType);
                    }
                    break;
            }

            obj.name = "Object " + counter;
            counter++;
        }
    }

    /// <summary>
    /// The scroll is deferred to Update because the layout positions of newly spawned children are
    /// not final in the same frame.
    /// </summary>
    public void OpenToDetail(int index)
    {
        attemptVerification = true;
        verifyAttempts = 0;
        scrollToIndex = index;
    }

    void Update()
    {
        if(attemptVerification)
        {
            if(VerifySpawnedUIInitialized() == true)
            {
                attemptVerification = false;
                ScrollToSavedIndex();
            }
        }
    }

    /// <summary>
    /// Debug method. Shows positions and transform rect data.
    /// </summary>
    private void DebugPrintAllChildren()
    {
        for(int counter = 0; counter < detailPanel.childCount; counter++)
        {
            Debug.Log("Child - " + detailPanel.GetChild(counter).name);
            Debug.Log("Child position:  " + detailPanel.GetChild(counter).GetComponent<RectTransform>().anchoredPosition);
            Debug.Log("Child rect:      " + detailPanel.GetChild(counter).GetComponent<RectTransform>().rect);
            Debug.Log("Child sizeDelta: " + detailPanel.GetChild(counter).GetComponent<RectTransform>().sizeDelta);
        }
    }

    /// <summary>
    /// Scrolls to a given desired index.
    /// </summary>
    private void ScrollToSavedIndex()
    {
        // Child order in detailPanel must match the order of attachedInfo for the index to land on
        // the right entry.
        Vector2 desiredChildPosition = detailPanel.GetChild(this.scrollToIndex).GetComponent<RectTransform>().anchoredPosition;
        Vector2 offset = this.detailPanel.GetComponent<RectTransform>().anchoredPosition;

        // Moving the content up by the child's y offset brings that child to the top of the view;
        // child y values are negative going down, hence the sign flip.
        offset.y = -desiredChildPosition.y;
        this.detailPanel.GetComponent<RectTransform>().anchoredPosition = offset;
    }

    /// <summary>
    /// Bug mitigator. This verifies that the position locations are correct. Specifically checks the transform rect height,
    /// and checks for an array of children for abonromal spacing or sizing. This bug happens not terribly often, but only
    /// appears when you initially spawn all UI at once. Seems to be caused by large objects spawning into the UI.
    /// </summary>
    /// <returns>True once verification is considered done.</returns>
    private bool VerifySpawnedUIInitialized()
    {
        // Throws if the panel has no children, so verification must only start after at least one
        // entry exists.
        Vector2 testRectSize = detailPanel.GetChild(0).GetComponent<RectTransform>().rect.size;

        Debug.Log("Attempting verification, attempt " + verifyAttempts);
        verifyAttempts++;
        DebugPrintAllChildren();

        // After too many attempts, return anyway.
        if (verifyAttempts == MAXIMUM_VERIFY_ATTEMPTS)
        {
            print("Verified by exceeding attempts");
            return true;
        }

        float distance = -1;

        // The layout counts as settled once two neighbouring gaps differ by more than 1 unit, for
        // example gaps of 120 and 80; equal gaps are treated as a layout that has not updated yet.
        for(int counter = 1; counter < detailPanel.childCount; counter++)
        {
            Vector2 prevPos = detailPanel.GetChild(counter - 1).GetComponent<RectTransform>().anchoredPosition;
            Vector2 currPos = detailPanel.GetChild(counter).GetComponent<RectTransform>().anchoredPosition;

            float workingDist = Mathf.Abs(currPos.y - prevPos.y);

            if(distance < 0)
            {
                distance = workingDist;
            }
            else if(Mathf.Abs(distance - workingDist) > 1.0f)
            {
                print("Verified due to difference");
                return true;
            }
        }

        // With fewer than two children no gap can differ, so only the attempt limit ends
        // verification.
        return false;
    }
}
