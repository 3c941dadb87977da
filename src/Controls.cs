/*
 * Static key bindings read directly by the other scripts, so a change here applies everywhere; the
 * component itself does nothing per frame.
 */
using UnityEngine;

public class Controls : MonoBehaviour
{
    public static KeyCode right = KeyCode.RightArrow;
    public static KeyCode left = KeyCode.LeftArrow;
    public static KeyCode up = KeyCode.UpArrow;
    public static KeyCode down = KeyCode.DownArrow;
    public static KeyCode jump = KeyCode.Space;
    public static KeyCode validate = KeyCode.Return;
    public static KeyCode cancel = KeyCode.Backspace;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
