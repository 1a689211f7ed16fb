/*
 * Holds one leaderboard entry: name, score, an optional id, an avatar sprite and a Type tag that
 * IsMe, NPC and IsFriend read. The avatar can be replaced from a texture or from a Facebook graph
 * result. ChangePic wraps the texture in a sprite, raises AvatarUpdated, and then puts the sprite
 * into Pic if a row has attached its image.
 */
using System;
using UnityEngine.UI;
using Facebook.Unity;

using UnityEngine;

public class Friend
{
    /// <summary>
    /// Starts at -1 and is not changed anywhere in this class.
    /// </summary>
    public int Rank = -1;
    private Sprite _avatar;
    private string _id;
    private string _name;
    private Type _type;


    /// <summary>
    /// This constructor leaves ID null.
    /// </summary>
    public Friend(Sprite avatar, string name, uint score, Type type)
    {
        _avatar = avatar;
        _name = name;
        Score = score;
        _type = type;
    }
    /// <summary>
    /// This constructor leaves Avatar null until SetAvatar or ChangePic supplies one.
    /// </summary>
    public Friend(string id, string name, uint score, Type type)
    {
        _id = id;
        _name = name;
        Score = score;
        _type = type;
    }

    public uint Score
    {
        get;
        set;
    }
    public Sprite Avatar
    {
        get { return _avatar; }
        set { _avatar = value; }
    }
    public string Name
    {
        get { return _name; }
    }
    public string ID
    {
        get { return _id; }
    }

    public Image Pic
    {
        get;
        set;
    }

    public bool NPC
    {
        get { return _type == Type.NPC; }
    }

    public bool IsMe
    {
        get {return _type == Type.ME;}
    }
    public bool IsFriend
    {
        // Only the two friend kinds count as friends; SOCIALPLATFORM_GLOBAL, ME, NPC and UNDEFINED
        // do not.
        get { return _type == Type.FACEBOOK_FRIEND || _type == Type.SOCIALPLATFORM_FRIEND; }
    }
    

    public Type FriendType
    {
        get
        {
            return _type;
        }
    }

    public void SetAvatar(Sprite avatar)
    {
        _avatar = avatar;
    }
    public void ChangePic(IGraphResult result)
    {
        ChangePic(result.Texture);
    }
    public void ChangePic(Texture2D Texture)
    {
        // The rect covers the whole texture, and a pivot of (0,0) puts the pivot at the
        // bottom-left corner.
        _avatar = Sprite.Create(Texture, new Rect(0, 0, Texture.width, Texture.height), new Vector2(0, 0));
        // The event is raised before the Pic check, so listeners are told even when no row image
        // is bound.
        OnAvatarUpdated(_avatar);
       
        if (Pic == null)
        {
            return;
        }

        Pic.sprite = _avatar;
    }

    public enum Type
    {
        UNDEFINED,
        ME,
        NPC,
        FACEBOOK_FRIEND,
        SOCIALPLATFORM_FRIEND,
        SOCIALPLATFORM_GLOBAL,
    }


    public event Action<Sprite> AvatarUpdated;

    protected virtual void OnAvatarUpdated(Sprite obj)
    {
        Action<Sprite> handler = AvatarUpdated;
        if (handler != null) handler(obj);
    }
}
