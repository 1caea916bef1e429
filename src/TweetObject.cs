using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A social post with random counters from 0 to 4999 and a random avatar.
/// </summary>
public class TweetObject : MonoBehaviour {
    //for retweet, fav and reply counter
    public Text retweetCount;
    public Text favCount;
    public Text replyCount;

    //public images
    public Image avatar;
    public List<Sprite> avatars;

    //tweet text
    public Text tweetText;

    // Start is called before the first frame update
    void Start() {
        //update text in tweet numbers
        this.retweetCount.text = UnityEngine.Random.Range(0, 5000).ToString();
        this.favCount.text = UnityEngine.Random.Range(0, 5000).ToString();
        this.replyCount.text = UnityEngine.Random.Range(0, 5000).ToString();

        //chooses random profile avatar and puts it in the avatar
        int pfp = Mathf.RoundToInt(Random.Range(0, avatars.Count));
        if (avatars.Count > 0) {
            this.avatar.sprite = avatars[pfp];
        }

    }

    // Update is called once per frame
    void Update() {
        
    }

    //set text to whatever string is passed in
    public void setText(string str) {
        this.tweetText.text = str;
    }
}
