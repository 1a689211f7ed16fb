/*
 * Fills one leaderboard row from a Friend: its name, its score with thousand separators, its
 * placement followed by a period, and its avatar. It then moves the row under the given
 * leaderboard and resets the row's background, turning it to the highlight colour when the friend
 * is the local player. Awake records the background colour the row starts with, so that SetUser
 * can restore it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBUsers : MonoBehaviour
{
    [SerializeField]
    Transform _avatar;
    [SerializeField]
    Text _score;
    [SerializeField]
    Text _name;
    [SerializeField]
    Text _placement;
    [SerializeField]
    Image _bg;

    [SerializeField]
    Color _selfHighlightColor = Color.yellow;
    Color _originalColor;

    void Awake()
    {
        _originalColor = _bg.color;
    }
    public void SetUser(Friend friend, int placement, Transform leaderboard)
    {         
        _name.text = friend.Name;
        _score.text = MiveRix.UnityUtils.ToStringWithThousandSeperator(friend.Score);
        // Storing this row's Image on the friend lets a later ChangePic on that Friend update the
        // sprite shown in this row.
        friend.Pic = _avatar.GetComponent<Image>();
        friend.Pic.sprite = friend.Avatar;
        _avatar.localScale = Vector3.one;
        _placement.text = placement.ToString() + ".";
        placement++;
        transform.SetParent(leaderboard);
        RectTransform rt = GetComponent<RectTransform>();
        rt.localScale = Vector3.one;
        // After reparenting, scale and local Z are reset so the row lies flat in the leaderboard's
        // plane at its normal size.
        rt.localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y, 0);
        // The background is reset before the IsMe check, so a row set up again for someone else
        // loses an earlier highlight.
        _bg.color = _originalColor;
        if (friend.IsMe)
        {
            _bg.color = _selfHighlightColor;
        }
    }
}
