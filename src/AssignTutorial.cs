/*
 * Holds the tutorial steps of one page in a single serialized array.
 */
using UnityEngine;

public class AssignTutorial : MonoBehaviour
{
    public Tutorial[] TutorialsInPage;
}
