/*
 * AnimateSkill waits each frame until the animation object shows its last frame. That frame is
 * named after the object minus its last nine characters, plus "_" and nbSprites - 1; with
 * nbSprites 4 the suffix is "_3". It then destroys the object and clears Skills.isAnimating.
 */
using UnityEngine;
using System.Collections;

public class SkillAnimator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator AnimateSkill((GameObject, int) data)
    {
        (GameObject skillAnimation, int nbSprites) = data;
        string skillName = skillAnimation.name.Substring(0, skillAnimation.name.Length - 9);
        while(skillAnimation.GetComponent<SpriteRenderer>().sprite.name != skillName + "_" + (nbSprites - 1).ToString())
        {
            yield return null;
        }
        Destroy(skillAnimation);
        Skills.isAnimating = false;
    }
}
