/*
 * Loads every sprite of a Resources sprite sheet once and returns sprites by name or by index.
 */
using UnityEngine;

public class SpriteCollection
{  
    private Sprite[] sprites;
    private string[] names;

    public SpriteCollection(string spritesheet)
    {
        sprites = Resources.LoadAll<Sprite>(spritesheet);
        names = new string[sprites.Length];
        for(int i =0; i < names.Length; i++)
        {
            names[i] = sprites[i].name;
        }
    }

    public Sprite GetSprite(string name)
    {
        // IndexOf returns the first sprite with that name; an unknown name gives -1, and the array
        // access then throws.
        return sprites[System.Array.IndexOf(names,name)];
    }

    public Sprite GetSpriteByIndex(int index)
    {
        return sprites[index];
    }

}
