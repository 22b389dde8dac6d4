using UnityEngine;
using UnityEngine.UI;
public class ViewPlayerSpeed : MonoBehaviour
{
    private PlayerMovement _move;
    private Text _view;
    // Start is called before the first frame update
    void Start()
    {
        // Takes the first PlayerMovement found at start; one spawned later is not seen.
        _move = FindObjectOfType<PlayerMovement>();
        _view = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Throws every frame when no PlayerMovement or Text was found.
        _view.text = _move.MoveSpeed.ToString();
    }
}
