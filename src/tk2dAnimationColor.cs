/*
 * Copies the public SpriteColor onto the tk2dSprite in every Update, so a value changed from
 * outside, such as by an Animation keyframing the field, shows on the sprite.
 */
using UnityEngine;

public class tk2dAnimationColor : MonoBehaviour {

    public tk2dSprite sprite
    {
        get;
        private set;
    }

    public Color SpriteColor;

    void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
    }

	void Start () {

	}
	
	void Update () {
        MyException.SetColor(sprite, SpriteColor);
	}
}
