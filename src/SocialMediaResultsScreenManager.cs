/*
 * Collects rover event results over a week, then builds a results screen of short tweet-style
 * posts and news headlines that fades in. Events come in through the static AddRoverEvent and
 * AddRoverEvents methods, which go through the instance stored in Awake, so Awake must run before
 * any event is added. StartSocialMediaScreen turns the stored events into tweet texts with
 * GenerateTweets, creates UI objects for them and for randomly picked headlines, clears the event
 * list, and raises the tweet and news counts for the next showing. GenerateTweets fills the
 * bracketed tokens in its chosen templates through InsertTweetParams. continueGame hides this
 * screen, shows the command screen again and destroys every object the last showing created.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SocialMediaResultsScreenManager : MonoBehaviour
{
    /// <summary>
    /// Activated by continueGame when the player leaves the results screen.
    /// </summary>
    public GameObject CommandScreen;
    /// <summary>
    /// Deactivated together with EndOfWeekScreen in continueGame.
    /// </summary>
    public GameObject SocialMediaScreen;
    public GameObject EndOfWeekScreen;
    /// <summary>
    /// One template list per event type, used for event-specific tweets; the bracketed tokens in
    /// these templates are filled from the chosen event's own parameter dictionary rather than from
    /// the weekly totals.
    /// </summary>
    private SortedDictionary<RoverEventMsgType, List<string>> TweetTemplates = new SortedDictionary<RoverEventMsgType, List<string>>();
    /// <summary>
    /// Events of the current week, appended by the static add methods and emptied by DisplayTweets
    /// once that week's tweets exist, so each event feeds only one showing.
    /// </summary>
    public List<RoverEventResult> roverEvents = new List<RoverEventResult>();
    /// <summary>
    /// Tweet instances created by DisplayTweets, kept so continueGame can destroy them; newsObjs
    /// does the same for headlines.
    /// </summary>
    List<GameObject> tweetObjs = new List<GameObject>();
    List<GameObject> newsObjs = new List<GameObject>();
    /// <summary>
    /// Parent of every tweet instance; each instance's localScale is reset to one after it is
    /// parented here.
    /// </summary>
    public GameObject TweetContainer;
    /// <summary>
    /// Copied once for each generated tweet; the copy's TweetObject component receives the text.
    /// </summary>
    public TweetObject TweetPrefab;
    /// <summary>
    /// Parent of every headline instance, handled like TweetContainer.
    /// </summary>
    public GameObject NewsContainer;
    /// <summary>
    /// Copied once per headline; the copy's newsText shows a random entry of newsHeadlines.
    /// </summary>
    public NewsObject newsObject;
    /// <summary>
    /// Set to the most recent instance in Awake; the static add methods dereference it, so calling
    /// them before any Awake fails on null, and with several instances the last one to wake
    /// receives all events.
    /// </summary>
    public static SocialMediaResultsScreenManager manager = null;


    /// <summary>
    /// Headlines shown per showing; DisplayNews raises it by one after each showing until
    /// maxNoOfNews, so with the defaults it goes 5, then 6, then stays at 6.
    /// </summary>
    public int noOfNews = 5;
    /// <summary>
    /// Minimum tweets per showing, since threshold tweets can push past it; raised by one after
    /// each showing up to maxNoOfTweets, so with the defaults it runs 1, 2, and so on up to 8 by
    /// the eighth showing.
    /// </summary>
    public int noOfTweets = 1;
    /// <summary>
    /// Upper limits for noOfNews and noOfTweets; the counts stop growing once they reach these
    /// values, and a start value above its limit is never lowered.
    /// </summary>
    public int maxNoOfNews = 6;
    public int maxNoOfTweets = 8;

    //Template Tweets
    private static List<string> drillCountTweets = new List<string>();
    /// <summary>
    /// The summary template lists are static, so all instances share them; GenerateTweets picks one
    /// entry from a list when the weekly total it belongs to passes that list's threshold.
    /// </summary>
    private static List<string> scanCountTweets = new List<string>();
    private static List<string> hibernateHoursTweets = new List<string>();
    private static List<string> buffCountTweets = new List<string>();
    private static List<string> debuffCountTweets = new List<string>();
    private static List<string> weatherEvtCountTweets = new List<string>();
    private static List<string> moveDistTweets = new List<string>();
    private static List<string> lowHealthTweets = new List<string>();
    private static List<string> lowBattEnergyTweets = new List<string>();
    private static List<string> badStateTweets = new List<string>();
    private static List<string> goodStateTweets = new List<string>();
    private static List<string> miscTweets = new List<string>();

    //Template News
    private static List<string> newsHeadlines = new List<string>();


    //Add RoverEvents
    public static void AddRoverEvents(List<RoverEventResult> evts)
    {
        // Null results and results without a message are skipped, because GenerateTweets reads
        // evtMsg of every stored event without checking it.
        foreach (RoverEventResult evt in evts)
        {
            if (evt != null && evt.evtMsg != null)
            {
                manager.roverEvents.Add(evt);
            }
        }
        // The first count is the size of the input list, so skipped entries are included in it.
        Debug.Log($"Added {evts.Count}evts. Total evt list sz: {manager.roverEvents.Count}");
    }

    public static void AddRoverEvent(RoverEventResult res)
    {
        // Same filter as AddRoverEvents, for a single result.
        if (res != null && res.evtMsg != null)
        {
            manager.roverEvents.Add(res);
        }
    }



    void Awake()
    {
        // Assigned first, so the static add methods work from this point on.
        manager = this;

        //initialise the lists
        foreach (RoverEventMsgType enm in System.Enum.GetValues(typeof(RoverEventMsgType)))
        {
            // Every enum value gets a list here, so TweetTemplates[type] in GenerateTweets always
            // finds a key; a type given no Add calls below keeps an empty list.
            TweetTemplates[enm] = new List<string>();
        }
        
        TweetTemplates[RoverEventMsgType.NoEvent].Add("Test Tweet with Test Param value: [TestParam]");

        //Capture
        TweetTemplates[RoverEventMsgType.Capture].Add("These scans of the planet are great and all, but can we get the rover to take a selfie pretty please");
        TweetTemplates[RoverEventMsgType.Capture].Add("Voyager's done another environmental scan. Fun fact: scans are done using a small drone that docks inside of him.\nTHERE'S A MINI VOYAGER INSIDE VOYAGER");
        TweetTemplates[RoverEventMsgType.Capture].Add("Voyager's scans don't just help him, it adds to our growing database of planetary research that is shared with all spaceships. This is vital data that will help us find a home.");
        TweetTemplates[RoverEventMsgType.Capture].Add("Some folks are wondering why we need Voyager to do the environment scans and can't do it from the spaceship. We do! But our distance and the cloud cover means our scans are just not detailed enough.");
        TweetTemplates[RoverEventMsgType.Capture].Add("Nice to see the Voyager team do some scans rather than roll through the terrain practically blindfolded");
        
        //Hibernate
        TweetTemplates[RoverEventMsgType.Hibernate].Add("Last night I went to bed watching our rover do his [TimeTaken] hour hibernation. I'm not saying the rover is my boyfriend but the rover is my boyfriend.");
        TweetTemplates[RoverEventMsgType.Hibernate].Add("Kids, Voyager says to be just like him and get [TimeTaken] hours of sleep each night");
        TweetTemplates[RoverEventMsgType.Hibernate].Add("You gotta wonder, do space rovers dream of electric sheep?\nor maybe alien sheep?\ndo they know what are sheep?");
        TweetTemplates[RoverEventMsgType.Hibernate].Add("You: Ackshually, when Voyager hibernates all CPU processes suspend so no he doesn't dream\nMe: ok boomer");
        TweetTemplates[RoverEventMsgType.Hibernate].Add("You, a pedant: When Voyager hibernates all CPU processes suspend he doesn't dream\nMe, an expert: Yes but his data is transmitted to us for processing so yes he dreams and his dreams are REAL");

        //Drill
        TweetTemplates[RoverEventMsgType.Drill].Add("I watched our rover do his [TimeTaken] hour drill operation and the fact we have not angered a subterranean alien god is a miracle.");
        TweetTemplates[RoverEventMsgType.Drill].Add("How does drilling help Voyager repair? Voyager's shell is built from a electroreactive nanopolymer matrix. He's able to break down minerals into nanoparticles which then flow through the matrix and repair its structure, high tech stuff!");
        TweetTemplates[RoverEventMsgType.Drill].Add("Voyager: (Drills for [TimeTaken] hours)\nMe: Boyyyy you a oil refinery or what");
        TweetTemplates[RoverEventMsgType.Drill].Add("Whoever thought of putting a camera on Voyager's drill tip is a genius cos' watching that [TimeTaken] hour drill stream was mesmerizing");
        TweetTemplates[RoverEventMsgType.Drill].Add("If you're wondering, yes Voyager's drill can also be repaired by... drilling. It's drills all the way down");

        //Report
        TweetTemplates[RoverEventMsgType.Report].Add("I'm glad to see the rover crew perform an error check! It's easy to just soldier on and forget to ensure our rover is working right.");


        //Movement
        TweetTemplates[RoverEventMsgType.Movement].Add("I watched the livestream of our rover boy moving [Dist] KM in [TimeTaken] hours and it was both inspiring and anxiety-inducing. A+ will watch again.");
        // [Dist] and [TimeTaken] are looked up in the Movement event's own parameters, not in the
        // weekly DistTravelled total; a key missing from the event makes that token vanish from
        // the text.
        TweetTemplates[RoverEventMsgType.Movement].Add("Moving [Dist] KM in [TimeTaken] hours may not sound like much, but Voyager has to traverse some tricky and uneven terrain, so it's pretty good considering");
        TweetTemplates[RoverEventMsgType.Movement].Add("People who complain that Voyager can only travel [Dist] KM in [TimeTaken] hours are the same sort of people who only 'travel' from their bed to their fridge smh");
        TweetTemplates[RoverEventMsgType.Movement].Add("Voyager being able to travel [Dist] KM in [TimeTaken] hours sounds impressive, but it's even better if you watch the satellite feed. You get to see his progress in real time!");
        TweetTemplates[RoverEventMsgType.Movement].Add("Is moving [Dist] KM in [TimeTaken] hours slow or fast? I've kinda lost all conception of time tbh");

        //Inspect
        TweetTemplates[RoverEventMsgType.Inspect].Add("Voyager has found a new landmark! We're learning more about this civilisation every day.");
        // [LandmarkName] comes from the Inspect event's parameters, so the first and last Inspect
        // templates need no parameters at all.
        TweetTemplates[RoverEventMsgType.Inspect].Add("Voyager has found a new landmark, the [LandmarkName]. It takes time to piece together how these landmarks relate to each other, but each new find is still exciting!");
        TweetTemplates[RoverEventMsgType.Inspect].Add("RUMOUR: Voyager has spotted a ghost at [LandmarkName]!\n(just kidding but how cool would it be though)");
        TweetTemplates[RoverEventMsgType.Inspect].Add("Watching Voyager discover landmarks like [LandmarkName] is always the creepiest thing. I'm always expecting a jump scare when he turns a corner");
        TweetTemplates[RoverEventMsgType.Inspect].Add("FYI all: Voyager discovering landmarks is even more of an achievement because the structures are often rubble-filled and perilous.");

        //ReceivedBuff
        TweetTemplates[RoverEventMsgType.ReceivedBuff].Add("Seeing our rover boy get affected by [Name] is a timely reminder of how surprising this planet can be.");
        // [Name] is read from the ReceivedBuff event itself; the buff or debuff split only matters
        // for the weekly counts.
        TweetTemplates[RoverEventMsgType.ReceivedBuff].Add("What does [Name] mean? Does it hurt Voyager!? What happens now!? Somebody HELPPP");
        TweetTemplates[RoverEventMsgType.ReceivedBuff].Add("Another week, another status. This time its [Name]. Fingers crossed it doesn't hurt Voyager");
        TweetTemplates[RoverEventMsgType.ReceivedBuff].Add("Folks, don't get too worried about Voyager's statuses. They're kinda technical things and only the Voyager team has to worry about it. Our boy will be fine!");
        TweetTemplates[RoverEventMsgType.ReceivedBuff].Add("It's important to remember that not all of Voyager's statuses are bad, sometimes they're good. It's hard to tell sometimes though so best not to freak out basically");

        //EncounteredWeatherEvent
        TweetTemplates[RoverEventMsgType.EncounteredWeatherEvent].Add("Our rover boy came into contact with [Name], but he's still trucking on!");
        TweetTemplates[RoverEventMsgType.EncounteredWeatherEvent].Add("Weather events like [Name], while scary at first, are indicative of a still-active planetary ecosphere, which is promising!");
        TweetTemplates[RoverEventMsgType.EncounteredWeatherEvent].Add("Everyone's scared by Voyager encountering [Name], but I'm cooped up here in the spaceship actively WISHING for weather");
        TweetTemplates[RoverEventMsgType.EncounteredWeatherEvent].Add("Is the [Name] good? Is it bad? Remember you can't draw conclusions about planet habitability based on what the weather does to Voyager. Unlike him, we are not robots!");
        TweetTemplates[RoverEventMsgType.EncounteredWeatherEvent].Add("Watching Voyager get swallowed up by the [Name] from the satellite feed is probably the scariest thing ever :(((");




        //DrillCount
        drillCountTweets.Add("The good drillboii did [DrillHours] hours worth of drilling this week! He deserves all them good treatssss");
        // [DrillHours] is the summed TimeTaken of every Drill event of the week, taken from the
        // summary dictionary GenerateTweets builds.
        drillCountTweets.Add("Shoutout to the engineering teem. Voyager has spent [DrillHours] drilling this week and his drill hardware is holding up great!");
        drillCountTweets.Add("This planet can be very harsh, so it's good to see Voyager spend plenty of time drilling for minerals to do repairs.");
        drillCountTweets.Add("If Voyager is gonna spend that much time drilling for minerals, could someone go ahead and give him a hardhat to wear?");
        drillCountTweets.Add("Voyager spent [DrillHours] drilling for minerals. Is he gonna share some of that or leave us to starve up here?");

        //ScanCount
        scanCountTweets.Add("Extremely pleased to Voyager doing [ScanCount] scans this week. We are learning a lot more about this fascinating planet.");
        scanCountTweets.Add("Watching Voyager do [ScanCount] scans just gave me a great idea on how to build a real time holographic planetary map with his data");
        scanCountTweets.Add("Quick update: Voyager did [ScanCount] scans this week!");
        scanCountTweets.Add("Voyager spent a lot of time scanning the environment this week. I'm hoping the engineering team can develop a more efficient scanning system in the future.");
        scanCountTweets.Add("Kudos to the Voyager team, he's done over [ScanCount] scans over the last few days providing a great deal of valuable data for the Research team!");

        //HibernateCount
        hibernateHoursTweets.Add("Voyager slept [HibernateHours] hours this week. I hope he gets all energized to continue our important work!");
        hibernateHoursTweets.Add("Voyager slept [HibernateHours] hours which is the the most relatable thing he has ever done imo");
        hibernateHoursTweets.Add("Our rover spent a lot of time sleeping on the job >:(\nJust kidding I hope he's back on his feet again soon");
        hibernateHoursTweets.Add("Voyager:Zzzzzz\nMe: LOOK VOYAGER IS SLEEPING HE'S ADORABLE");
        hibernateHoursTweets.Add("I'm pleased to see the Voyager team is not overworking him and allowing him to spend [HibernateHours] hours recharging!");

        //BuffCount
        buffCountTweets.Add("This planet has been really good for our rover, [BuffCount] positive statuses!");
        buffCountTweets.Add("Voyager has been very fortunate this week, experiencing [BuffCount] positive statuses.");
        buffCountTweets.Add("[BuffCount] positive statuses. WHO LIED AND SAID THIS PLANET WAS HARSH");
        buffCountTweets.Add("The natural pessimist in me makes me think that after all these positive statuses, the planet is going to absolutely wreck Voyager next week");
        buffCountTweets.Add("Oh look its the rarest of things, a planet being nice to Voyager. [BuffCount] positive statuses what is happening");

        //DebuffCount
        debuffCountTweets.Add("Our poor boii is being punished by the planet. He's had [DebuffCount] negative statuses this past week! :(");
        debuffCountTweets.Add("It's almost comfortingly familiar seeing a planet punish our good boy with [DebuffCount] negative statuses. I mean it's bad but it's unsurprising");
        debuffCountTweets.Add("Why are we always exploring such harsh planets? Give Voyager a vacation. Send him somewhere nice plz");
        debuffCountTweets.Add("Getting hit by [DebuffCount] negative statuses is not good, but I trust the Voyager team will ensure he pulls through.");
        debuffCountTweets.Add("Voyager's been hit by [DebuffCount] negative statuses. If he's having troubl surviving on this planet what chances does that leave us?");

        //Weather Evts Encountered
        weatherEvtCountTweets.Add("The volatility of this planet is craaaazy. Voyager's been hit by [WeatherCount] weather incidents!");
        weatherEvtCountTweets.Add("NOTE: Voyager encountering [WeatherCount] weather events is a good thing! It indicates a planet with an active weather cycle that can be important for supporting life!");
        weatherEvtCountTweets.Add("Voyager has been hit by [WeatherCount] weather events. You could say he's a bit under the weather but that's a terrible joke and you will be cancelled");
        weatherEvtCountTweets.Add("It's probably weird to say this but I wish I could experience the weather events like Voyager has, even if they're dangerous. It's a bit boring up here you know");
        weatherEvtCountTweets.Add("We can't say for sure if Voyager will continue to experience as many weather events as he has in the past week. We just don't have enough info about the weather cycles yet.");

        //MoveDist
        moveDistTweets.Add("Just keep roving, just keep roving. The good boy has moved over [DistTravelled]KM!");
        moveDistTweets.Add("Shoutout to the engineering team for making Voyager resilient enough to travel over [DistTravelled] kilometers");
        moveDistTweets.Add("Is travelling [DistTravelled] kilometers impressive? I haven't kept up with Voyager's progress someone help");
        moveDistTweets.Add("Someone give Voyager a celebratory t-shirt for travelling [DistTravelled] kilometers, that's more exercise than I'll get in two lifetimes");
        moveDistTweets.Add("To the haters: [DistTravelled] kilometers in a week may not sound like much but try walking with glass shards on the floor cos that's basically what Voyager is up against");


        //LowPhysicalHealth
        lowHealthTweets.Add("I'm getting nightmares just thinking about our poor Voyager. His physical condition is getting bad! Hope he can self-repair soon...");
        // [CurrHealth] is filled from the summary dictionary with RoverStateManager's current
        // physical health, cut down to a whole number.
        lowHealthTweets.Add("Update for y'all: Voyager's health is at [CurrHealth] which isn't great. Everyone send good vibes to the Voyager team plz");
        lowHealthTweets.Add("Here's hoping Voyager can find some minerals soon so he can self-repair :(((");
        lowHealthTweets.Add("Voyager isn't just a hunk of metal he's a complex quantum computing based AI system that is non-copyable so yes we should care that his health is in a bad spot right now");
        lowHealthTweets.Add("Voyager's health is at [CurrHealth]%, which isn't great. This number is an algorithmically generated figure based on measurements of the wear and tear of his sub systems. It's very precise so the fact that it's low is a cause for concern!");


        //LowBattEnergy
        lowBattEnergyTweets.Add("Y'all crew need to give our rover boi some rest! His battery energy levels are on the low side, it's only at [BatteryEnergy]%!");
        lowBattEnergyTweets.Add("Voyager's battery is low! This isn't an immediate issue but leaving his battery depleted for too long results in permanent shutdown of core systems, so the crew will have to let him hibernate soon!");
        lowBattEnergyTweets.Add("Voyager being tired and in need of sleep is possibly the most relatable thing. I too am always tired and in need of sleep.");
        lowBattEnergyTweets.Add("Voyager's low on battery so he's gotta sit in the sun for a bit to recharge. Sometimes I wish I had solar panels so I could do the same thing.\n(Sure there's no sun onboard the ship but whatever)");
        lowBattEnergyTweets.Add("(Voyager's low on battery)\nMe: (Imagines a very long charging cable connecting him to the spaceship");


        //BadState
        badStateTweets.Add("My thoughts are with Voyager out there. His condition and battery levels are getting low. I know our crew are doing their best and I hope he pulls through.");
        badStateTweets.Add("Even if Voyager doesn't make it, we won't give up. We'll keep trying");
        badStateTweets.Add("It sucks seeing Voyager in a bad state down there and know that there's nothing I can do up here :(");
        badStateTweets.Add("Voyager's bad state is giving me nightmares, I dreamt I woke up and saw his obituary on the news board. God this sucks");
        badStateTweets.Add("Don't worry folks, the Voyager team are doing their best to get him back into tip top shape. I trust he will pull through.");

        //GoodState
        goodStateTweets.Add("A good week of progress! Our rover is performing fine. His health and energy levels are in good shape!");
        goodStateTweets.Add("With all of the planet's hazards it's really easy to let the good weeks go by unappreciated, so let's be thankful that voyager has got good work done this week!");
        goodStateTweets.Add("Voyager has done more this week than I did the entire year which is giving me conflicted feelings");
        goodStateTweets.Add("MASSIVE Props to the Voyager team and the boi himself for a good week of progress!");
        goodStateTweets.Add("Achievement Unlocked: Voyager's not dead yet\n(just kidding he's actually doing really well)");

        //Misc
        miscTweets.Add("Woke up with back pain and i think im about to die and then i see my bed and thats how I realized I was basically stabbed by my Lands of Ragnoz warrior figurine");
        // Misc tweets are copied as they are and never go through InsertTweetParams, so a bracket
        // in one of them would show literally.
        miscTweets.Add("Cute guy at the cafeteria asked me my age and I had to spend a minute calculating it cos I didnt expect to be alive this long frankly.");
        miscTweets.Add("(Playing LoR) Me: Fogar I will do anything for you if you give me your Elven Sword.\nHim: Anything???\nMe: Yes\nHim: Then DIE.");
        miscTweets.Add("Ok so you know how Hepha-23 is basically a desert planet? My researcher friend dropped an ice cube on the sand and one of the local lizard things ran up and HUGGED IT. THATS ADORABLE");
        miscTweets.Add("I slept in zero gravity last night and honestly its the best feeling. Somebody help me get rid of my bones so I can sleep like that every night");
        miscTweets.Add("Newcomers to Veridian: For annoying engineering reasons our humidity levels are lower than you might expect.\nDrink more water!");
        miscTweets.Add("When you play the game of captain's chairs you win or you get your sequel delayed yet again\nRecommend me some other good books please im bored");
        miscTweets.Add("Someone stole my beard wig. My costume is ruined. Halloween is CANCELLED");


        //NewsHeadlines
        newsHeadlines.Add("For Engineering: We are running low on Dibexyl Sulfoxide, so until Manufacturing resupplies us we are reducing spacewalk timeslots");
        // Headlines are also shown without token replacement; DisplayNews picks them by random
        // index.
        newsHeadlines.Add("The Science Division will be broadcasting the latest findings from the voyager rover at 1300 hours! Tune in on Vidcast channel 7!");
        newsHeadlines.Add("Facilities Announcement: Plumbing in the Engineering wing has broken again, so Agriculture wing can once again expect longer queues for their bathrooms");
        newsHeadlines.Add("Due to heightened geomagnetic storms, we are expecting communications with the NVS Callister to be interrupted in 2 days. We recommend sending your messages intended for them ASAP.");
        newsHeadlines.Add("We have received word from the NVS Stallen that the anticipated sequel to A Game of Captain's Chairs has once again been delayed. Author Govin Merkan claims the heavy promotional tours between ships has left him little time to write.");
        newsHeadlines.Add("Facilities Announcement: The Engineering toilets are clogged with old issues of Captain Cornel's Adventures again. Why. Why. Why. I will find you. You've been warned. -Jori, Facilities");
        newsHeadlines.Add("Manufacturing Announcement: Yes, we know the Cassovian adhesive tape is very strong. It is also expensive. Do you really need something that strong for your photo frames? No? Try Ventus tape instead! It's crap, but we have plenty of it.");
        newsHeadlines.Add("Lands of Ragnoz Club: Dohan is out on a supply run for the next week so we have a free slot for our weekly LoR game, come join us in the Crew Lounge!");
        newsHeadlines.Add("Captain Velani: We have received word from NVS Turia that Sofari-78 is uninhabitable due to high concentrations of Hethane Roxide gas. No matter. Our search for a home continues.");
        newsHeadlines.Add("You are all cordially invited to the wedding of Mr. Kevan Sufar and Mr. Serian Tindell at 1930 hours on Day 56. See you at the Executive Lounge!");
        newsHeadlines.Add("Logistics Announcement: Due to an uncaught integer overflow we now have an astronomical number of bottles of Cosmic Cola in storage. We're giving these away so come on down during office hours if you need a sugary pick-me-up");
        newsHeadlines.Add("The NVS Hagen's Administrative Elections are here! If you are crewmember of Hagen living aboard Veridian temporarily you please visit the Crew HR department for instructions on how to vote in the election");
    }

    void OnEnable()
    {
        // Every active Image and Text on this object and its children starts fully transparent so
        // Update can fade it in; GetComponentsInChildren with no argument leaves inactive objects
        // out.
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        foreach (Image img in imgs)
        {
            Color c = img.color;
            c.a = 0.0f;
            img.color = c;
        }

        // Text alpha is reset in the same way, so labels and backgrounds fade in together.
        Text[] txts = transform.GetComponentsInChildren<Text>();
        foreach (Text txt in txts)
        {
            Color c = txt.color;
            c.a = 0.0f;
            txt.color = c;
        }
    }


    void Update()
    {
        // Components are fetched anew every frame, so objects added after OnEnable also fade in
        // from whatever alpha they started with.
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        foreach (Image img in imgs)
        {
            Color c = img.color;
            if (c.a < 1.0f)
            {
                // Alpha rises by half the frame time, so full opacity takes about two seconds; at
                // 60 frames per second each step adds about 0.0083 and alpha reaches 1 after about
                // 120 frames. The last step can leave alpha slightly above 1.
                c.a += Time.deltaTime / 2.0f;
            }
            // The color is written back even when it is already opaque.
            img.color = c;
        }

        Text[] txts = transform.GetComponentsInChildren<Text>();
        foreach (Text txt in txts)
        {
            Color c = txt.color;
            if (c.a < 1.0f)
            {
                c.a += Time.deltaTime / 2.0f;
            }
            txt.color = c;
        }
    }

    public void continueGame()
    {
        // Screens are switched first; the instances below are destroyed afterwards.
        EndOfWeekScreen.SetActive(false);
        SocialMediaScreen.SetActive(false);
        CommandScreen.SetActive(true);
        //empty prev
        foreach (GameObject tw in newsObjs)
        {
            // Unity's Destroy removes the object at the end of the current frame, not right away.
            Destroy(tw);
        }

        foreach (GameObject tw in tweetObjs)
        {
            Destroy(tw);
        }
        // Cleared so the next continueGame does not destroy the same objects again and the lists
        // do not keep growing from week to week.
        newsObjs.Clear();
        tweetObjs.Clear();
    }

    //Utilities
    public void StartSocialMediaScreen()
    {
        // The cursor is unlocked and shown so the player can click on this screen.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // GenerateTweets reads noOfTweets before DisplayNews raises it, so this showing uses the
        // current count and the next showing gets one more; DisplayTweets then empties
        // roverEvents.
        DisplayTweets(GenerateTweets(roverEvents));
        DisplayNews();
        // OnEnable is called directly because the tweets and headlines just created were not there
        // when Unity last called it; calling it again makes them start transparent and fade in
        // with the rest.
        OnEnable();
    }


    private void DisplayTweets(List<Tweet> tweets)
    {
        foreach(Tweet tw in tweets)
        {
            // Instantiated without a parent and parented on the next lines; SetParent keeps the
            // world transform by default, which can change the local scale, hence the reset to
            // one.
            GameObject tweetObj = Instantiate(TweetPrefab.gameObject);
            tweetObjs.Add(tweetObj);
            tweetObj.transform.SetParent(TweetContainer.transform);
            tweetObj.transform.localScale = Vector3.one;
            // The text goes through the copy's TweetObject component; the Tweet objects themselves
            // are not kept.
            tweetObj.GetComponent<TweetObject>().setText(tw.Text);
        }
        // The list passed to GenerateTweets is this same list, so clearing it here also drops the
        // events the tweets were built from; nothing below uses them.
        roverEvents.Clear();
    }


    private void DisplayNews()
    {
        // Each headline is drawn on its own with Random.Range(int, int), whose upper bound is
        // excluded, so indices run from 0 to Count - 1 and one showing can repeat a headline.
        for (int i = 0; i < noOfNews; i++)
        {
            GameObject newsObj = Instantiate(newsObject.gameObject);
            newsObjs.Add(newsObj);
            newsObj.transform.SetParent(NewsContainer.transform);
            newsObj.transform.localScale = Vector3.one;
            newsObj.GetComponent<NewsObject>().newsText.text = newsHeadlines[Random.Range(0, newsHeadlines.Count)];
        }
        // Both counts grow only after this showing's objects exist, so each showing has one more
        // headline and one more tweet slot than the last until the limits.
        if(noOfNews < maxNoOfNews)
        {
            noOfNews++;
        }
        if(noOfTweets < maxNoOfTweets)
        {
            noOfTweets++;
        }
    }

    /// <summary>
    /// Generates an appropriate amount of tweet texts based on the given event history
    /// </summary>
    private List<Tweet> GenerateTweets(List<RoverEventResult> events)
    {
        //Rover data across the whole week
        int tweetCount = 0;
        // Weekly totals are gathered from every stored event before any tweet is chosen, so the
        // thresholds below see the whole week.
        int drillCount = 0;
        int drillHours = 0;
        int scanCount = 0;
        float hibernateHours = 0;
        int buffCount = 0;
        int debuffCount = 0;
        int weatherEvtCount = 0;
        // Movement is summed as a vector and measured once at the end: moves of (3, 4) and (0, -4)
        // add up to (3, 0), so DistTravelled is 3 even though the rover covered 5 + 4 = 9.
        Vector2 distanceTravelled = Vector2.zero;

        foreach (RoverEventResult evt in events)
        {
            // Event types without a case here, and Report, leave every total unchanged.
            switch (evt.evtMsg.EventType)
            {
                //Scan
                case RoverEventMsgType.Capture:
                    scanCount++;
                    break;
                //DRILLED
                case RoverEventMsgType.Drill:
                    drillCount++;
                    // int.Parse requires a Drill event's TimeTaken to be a whole number in text
                    // form, while Hibernate's TimeTaken is parsed as a float and may hold
                    // fractions.
                    drillHours += int.Parse(evt.evtMsg.parameters["TimeTaken"]);
                    break;
                //WEATHER SITUATION
                case RoverEventMsgType.EncounteredWeatherEvent:
                    weatherEvtCount++;
                    break;
                //HIBERNATE
                case RoverEventMsgType.Hibernate:
                    // No hibernation counter is kept; only the summed hours matter for the
                    // threshold and for the token.
                    hibernateHours += float.Parse(evt.evtMsg.parameters["TimeTaken"]);
                    break;
                //Moved
                case RoverEventMsgType.Movement:
                    distanceTravelled.x += float.Parse(evt.evtMsg.parameters["DistX"]);
                    distanceTravelled.y += float.Parse(evt.evtMsg.parameters["DistY"]);
                    break;
                //ReceivedStatus
                case RoverEventMsgType.ReceivedBuff:
                    // Only the exact value Buff counts as a buff; any other Type value, including
                    // an empty one, counts as a debuff.
                    if (evt.evtMsg.parameters["Type"] == "Buff")
                    {
                        buffCount++;
                    }
                    else
                    {
                        debuffCount++;
                    }
                    break;
                //Report
                case RoverEventMsgType.Report:
                    break;
            }
        }

        //create Dictionary object of parameter names and values post-evt-check
        List<Tweet> tweetslist = new List<Tweet>();
        // Keys here must match the bracketed tokens of the summary templates exactly; a token
        // without a key here is dropped from the text by InsertTweetParams.
        SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
        parameters["DrillHours"] = drillHours.ToString();
        parameters["DrillCount"] = drillCount.ToString();
        parameters["ScanCount"] = scanCount.ToString();
        // The cast truncates, so 10.75 summed hours become "10".
        parameters["HibernateHours"] = ((int)hibernateHours).ToString();
        parameters["BuffCount"] = buffCount.ToString();
        parameters["DebuffCount"] = debuffCount.ToString();
        parameters["WeatherCount"] = weatherEvtCount.ToString();
        // The magnitude is formatted by float's default ToString, so it can carry several
        // decimals; one unit on each axis gives about "1.414214".
        parameters["DistTravelled"] = distanceTravelled.magnitude.ToString();
        // Health and energy are read from RoverStateManager's static values when the tweets are
        // generated, truncated to whole numbers.
        parameters["CurrHealth"] = ((int)RoverStateManager.currPhysicalHealth).ToString();
        parameters["CurrEnergy"] = ((int)RoverStateManager.currBatteryEnergy).ToString();


        //insert any special tweets if needed

        //Drill count of 6 or more or drill time total weekly > 8
        if (drillCount >= 6 || drillHours > 8)
        {
            // Each threshold below adds one tweet and raises tweetCount; together they can go past
            // noOfTweets, and then the filler loop does not run, so with noOfTweets at 1 a week
            // with 7 scans and 10 hibernation hours gives two tweets and no filler.
            Tweet t = new Tweet();
            t.Text = InsertTweetParams(drillCountTweets[Random.Range(0, drillCountTweets.Count)], parameters);
            tweetslist.Add(t);
            tweetCount++;
        }
        if (scanCount >= 7)
        {
            Tweet t = new Tweet();
            t.Text = InsertTweetParams(scanCountTweets[Random.Range(0, scanCountTweets.Count)], parameters);
            tweetslist.Add(t);
            tweetCount++;
        }
        // Compared against the unrounded float sum, so 9.9 hours do not qualify even though
        // nothing here rounds them up.
        if (hibernateHours >= 10)
        {
            Tweet t = new Tweet();
            t.Text = InsertTweetParams(hibernateHoursTweets[Random.Range(0, hibernateHoursTweets.Count)], parameters);
            tweetslist.Add(t);
            tweetCount++;
        }
        if (buffCount >= 3)
        {
            Tweet t = new Tweet();
            t.Text = InsertTweetParams(buffCountTweets[Random.Range(0, buffCountTweets.Count)], parameters);
            tweetslist.Add(t);
            tweetCount++;
        }
        if (debuffCount >= 3)
        {
            Tweet t = new Tweet();
            t.Text = InsertTweetParams(debuffCountTweets[Random.Range(0, debuffCountTweets.Count)], parameters);
            tweetslist.Add(t);
            tweetCount++;
        }
        if (weatherEvtCount >= 3)
        {
            Tweet t = new Tweet();
            t.Text = InsertTweetParams(weatherEvtCountTweets[Random.Range(0, weatherEvtCountTweets.Count)], parameters);
            tweetslist.Add(t);
            tweetCount++;
        }
        // Compared against the net displacement, so back-and-forth movement can stay under 5
        // however far the rover drove.
        if (distanceTravelled.magnitude >= 5)
        {
            Tweet t = new Tweet();
            t.Text = InsertTweetParams(moveDistTweets[Random.Range(0, moveDistTweets.Count)], parameters);
            tweetslist.Add(t);
            tweetCount++;
        }


        //insert other random general tweets if more slots remaining
        int miscChoices = 0;
        // Each pass adds exactly one tweet and raises tweetCount, so the loop runs noOfTweets
        // minus tweetCount times, or not at all.
        while (tweetCount < noOfTweets)
        {
            // Random.Range with int bounds leaves out the upper bound, so i lies between 0 and
            // Count - 1; with no events it is 0, and it is used only after the Count check below.
            int i = Mathf.RoundToInt(Random.Range(0, events.Count));
            //80% of the time do the appropriate tweet, else do random misc tweet
            if (Random.Range(0f, 1f) <= 0.2 && miscChoices < 3)
            {
                // This random branch adds a misc tweet only while fewer than three misc tweets
                // have been made; the fallback branches below also add misc tweets and raise
                // miscChoices, so the cap only limits this branch, not the total.
                Tweet t = new Tweet();
                t.Text = miscTweets[Random.Range(0, miscTweets.Count)];
                tweetslist.Add(t);
                miscChoices++;
            }
            else
            {
                // An empty event list or a NoEvent event falls back to a misc tweet.
                if(events.Count > 0 && events[i].evtMsg.EventType != RoverEventMsgType.NoEvent)
                {
                    // Only an event whose SuccessState is exactly succeeded gets a type template;
                    // a missing key or any other value falls back to a misc tweet. One event can
                    // be drawn on several passes and so produce several tweets.
                    if(events[i].evtMsg.parameters.ContainsKey("SuccessState") && events[i].evtMsg.parameters["SuccessState"] == "succeeded")
                    {
                        // A template is picked at random for the event's type and filled from that
                        // event's own parameters rather than the weekly summary.
                        string templ = TweetTemplates[events[i].evtMsg.EventType][Random.Range(0, TweetTemplates[events[i].evtMsg.EventType].Count)];
                        Tweet t = new Tweet();
                        t.Text = InsertTweetParams(templ, events[i].evtMsg.parameters);
                        tweetslist.Add(t);
                    }
                    else
                    {
                        Tweet t = new Tweet();
                        t.Text = miscTweets[Random.Range(0, miscTweets.Count)];
                        tweetslist.Add(t);
                        miscChoices++;
                    }
                }
                else
                {
                    Tweet t = new Tweet();
                    t.Text = miscTweets[Random.Range(0, miscTweets.Count)];
                    tweetslist.Add(t);
                    miscChoices++;
                }
            }
            tweetCount++;
        }
        Debug.Log($"No. Of Tweets: {tweetslist.Count}");
        Debug.Log($"No. of Events: {events.Count}");
        // Sorting by a fresh random key for each tweet shuffles the list, so threshold tweets are
        // not always shown first.
        return tweetslist.OrderBy(x => Random.value).ToList();
    }


    private string InsertTweetParams(string template, SortedDictionary<string, string> parameters)
    {
        // Builds the result one character at a time: text outside brackets is copied, and each
        // bracketed name is replaced by its value, or by nothing when parameters is null or lacks
        // the name.
        string returnString = "";
        for (int i = 0; i < template.Length; i++)
        {
            //is a token signifier
            if (template[i] == '[')
            {
                i++; //move ptr past the '[' to parameter name
                string identifier = "";
                // Collects the name up to the closing bracket, so every '[' in a template needs a
                // matching ']'.
                while (template[i] != ']')
                {
                    identifier += template[i].ToString();
                    i++;
                }
                // Names are matched exactly, including case and spaces, against the dictionary's
                // keys.
                if (parameters != null && parameters.ContainsKey(identifier))
                {
                    returnString += parameters[identifier];
                }
                identifier = "";
                i++; //move past the ']' char, back into normal string reading
                // The character right after ']' is copied here, and the loop's own increment then
                // steps past it. With "[Dist] KM" and Dist set to 12, the name "Dist" adds "12",
                // this line adds the space, and the loop goes on at 'K', giving "12 KM".
                if(i < template.Length)
                {
                    returnString += template[i].ToString();
                }
            }
            //not a token signifier
            else
            {
                // Ordinary characters are appended unchanged; every append builds a new string.
                returnString += template[i].ToString();
            }
        }
        return returnString;
    }
}
