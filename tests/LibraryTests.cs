// Tests of the project's library-like parts through their public calls: typed preferences, the save
// format, the language file and the Spine timelines.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Spine;
using UnityEngine;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void TypedPreferencesAreKeptInThePreferencesFile()
    {
        // Each run starts the engine fresh and points persistent data at a new folder. The
        // preferences file lives under that path, so switching the path further down shows whether
        // the values really reached disk.
        EngineHost.Reset();
        string saved = Play.NewFolder();
        EngineHost.PersistentDataPath = saved;
        AEDatabase.SetInt("level", 7);
        AEDatabase.SetFloat("volume", 0.25f);
        AEDatabase.SetString("name", "cup_3");
        AEDatabase.SetBool("mute", true);
        AEDatabase.SetVector3("pos", new Vector3(1, 2, 3));
        AEDatabase.SetColor("tint", new Color(0.1f, 0.2f, 0.3f, 0.4f));
        AEDatabase.SetIntArray("stars", new[] { 3, 0, 2 });
        AEDatabase.SetStringArray("items", new[] { "board_1", "", "cup 2" });
        AEDatabase.SetBoolArray("flags", new[] { true, false, true });
        // The prefix variable reads any key under "score" that was never written as the default 5,
        // as the assertion on "other" shows.
        AEDatabase._PrefixVar<int> scores = AEDatabase._PrefixVarInt("score", 5);
        scores["best"] = 40;
        // A Color with only three of its four channels written reads as absent.
        PlayerPrefs.SetFloat("half__color__r", 1f);
        PlayerPrefs.SetFloat("half__color__g", 1f);
        PlayerPrefs.SetFloat("half__color__b", 1f);
        // Saving writes the preferences to the file in the current folder before the path is
        // switched away from it.
        PlayerPrefs.Save();

        // In an empty folder no key exists, and a missing array reads as an empty array rather
        // than null.
        EngineHost.PersistentDataPath = Play.NewFolder();
        Assert.False(AEDatabase.HasKey("level"));
        Assert.Empty(AEDatabase.GetIntArray("stars"));
        // Pointing back at the first folder reloads what was saved there. All the reads below
        // therefore come from the file, not from memory left by the setters.
        EngineHost.PersistentDataPath = saved;

        Assert.Equal(7, AEDatabase.GetInt("level"));
        Assert.Equal(0.25f, AEDatabase.GetFloat("volume"));
        Assert.Equal("cup_3", AEDatabase.GetString("name"));
        Assert.True(AEDatabase.GetBool("mute"));
        // A bool key that was never written reads as false.
        Assert.False(AEDatabase.GetBool("missing"));
        Assert.True(AEDatabase.HasVector3("pos"));
        Assert.Equal(new Vector3(1, 2, 3), AEDatabase.GetVector3("pos", Vector3.zero));
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.4f), AEDatabase.GetColor("tint", Color.white));
        Assert.False(AEDatabase.HasColor("half"));
        // Since the color's alpha channel is missing, GetColor returns the default it was given,
        // here black.
        Assert.Equal(Color.black, AEDatabase.GetColor("half", Color.black));
        Assert.Equal(new[] { 3, 0, 2 }, AEDatabase.GetIntArray("stars"));
        // An empty entry and an entry with a space both come back unchanged. The array format has
        // to tell them apart from separators and from each other.
        Assert.Equal(new[] { "board_1", "", "cup 2" }, AEDatabase.GetStringArray("items"));
        Assert.Equal(new[] { true, false, true }, AEDatabase.GetBoolArray("flags"));
        Assert.Equal(40, scores["best"]);
        Assert.Equal(5, scores["other"]);
        Assert.True(scores.Exists("best"));
        // A string prefix variable over the same prefix does not see the int entry "best", so each
        // type keeps its own keys.
        Assert.False(AEDatabase._PrefixVarString("score").Exists("best"));
        Assert.True(AEDatabase._PrefixVarVector3("p").hasValue == AEDatabase.HasVector3);
    }

    [Fact]
    public void SaveDataRoundTripsAndRefusesOtherTypes()
    {
        var data = new SaveData
        {
            moneyAmount = 120,
            lastUnlockedLevel = 4,
            starsPerLevel = new[] { 3, 2, 1 },
            topGoldPerLevel = new[] { 90, 40, 0 },
            boughtItems = new List<string> { "cup_0", "board_3" },
            cupInGame = "cup_0",
            gameFinished = true,
        };
        // A full round trip through the byte form must restore every field, including the arrays,
        // the list and the bool.
        SaveData back = SaveData.FromBytes(SaveData.ToBytes(data));
        Assert.Equal(120, back.moneyAmount);
        Assert.Equal(4, back.lastUnlockedLevel);
        Assert.Equal(new[] { 3, 2, 1 }, back.starsPerLevel);
        Assert.Equal(new[] { 90, 40, 0 }, back.topGoldPerLevel);
        Assert.Equal(new[] { "cup_0", "board_3" }, back.boughtItems);
        Assert.Equal("cup_0", back.cupInGame);
        Assert.True(back.gameFinished);

        byte[] other;
        using (var stream = new MemoryStream())
        {
            // This payload is a valid binary stream of another type that has a field-like key
            // named after a SaveData field. FromBytes must refuse it with SerializationException
            // instead of mapping or casting it.
            new BinaryFormatter().Serialize(stream, new Dictionary<string, int> { { "moneyAmount", 1 } });
            other = stream.ToArray();
        }
        Assert.Throws<SerializationException>(() => SaveData.FromBytes(other));
    }

    [Fact]
    public void LanguageFileGivesTextsWithLineBreaksAndTheKeyItLacks()
    {
        EngineHost.Reset();
        // An unknown language gives false, while English loads.
        Assert.False(MultiLangauge.Instance.LoadLanguage("Klingon"));
        Assert.True(MultiLangauge.Instance.LoadLanguage("English"));
        Assert.Equal("Round", MultiLangauge.Instance.Get("GameRound"));
        // The file stores the line break as an escaped backslash-n. Get returns a real newline and
        // none of the escaped form.
        Assert.Contains("\n", MultiLangauge.Instance.Get("BoostSlowMoDescription"));
        Assert.DoesNotContain("\\n", MultiLangauge.Instance.Get("BoostSlowMoDescription"));
        // A key the file lacks comes back as the key itself.
        Assert.Equal("NoSuchKey", MultiLangauge.Instance.Get("NoSuchKey"));
    }

    /// <summary>
    /// The BoneData holds the setup pose and the Bone starts at the same values. The timelines
    /// below rotate relative to the setup rotation and scale by multiplying the setup scale.
    /// </summary>
    static Skeleton OneBone(float rotation, float scaleX, float scaleY)
    {
        var data = new BoneData { rotation = rotation, scaleX = scaleX, scaleY = scaleY };
        var skeleton = new Skeleton();
        skeleton.bones.Add(new Bone { data = data, rotation = rotation, scaleX = scaleX, scaleY = scaleY });
        return skeleton;
    }

    [Fact]
    public void RotateTimelineTurnsTheBoneBeforeBetweenAndAfterKeys()
    {
        // Two keys: angle 0 at time 1 and angle 40 at time 2, on a bone whose setup rotation is
        // 10.
        var timeline = new RotateTimeline(2);
        timeline.SetFrame(0, 1f, 0f);
        timeline.SetFrame(1, 2f, 40f);
        Skeleton skeleton = OneBone(10, 1, 1);
        Bone bone = skeleton.bones[0];

        // At time 0.5 the first key has not been reached, so the bone stays at 10.
        timeline.Apply(skeleton, 0, 0.5f, null, 1);
        Assert.Equal(10f, bone.rotation);

        // At 1.25 the timeline is a quarter of the way from 0 to 40, giving 10. Added to the setup
        // 10, that is 20.
        timeline.Apply(skeleton, 0, 1.25f, null, 1);
        Assert.Equal(20f, bone.rotation, 3);

        // After the last key the value is 40 + 10 = 50. Alpha 0.5 mixes from the current 20 toward
        // 50: 20 + 30 × 0.5 = 35.
        timeline.Apply(skeleton, 0, 3f, null, 0.5f);
        Assert.Equal(35f, bone.rotation, 3);

        // A key delta across the wrap point takes the short way: 170 to -170 is +20.
        var wrap = new RotateTimeline(2);
        wrap.SetFrame(0, 0f, 170f);
        wrap.SetFrame(1, 1f, -170f);
        Skeleton turned = OneBone(0, 1, 1);
        wrap.Apply(turned, 0, 0.5f, null, 1);
        // Halfway along +20 from 170 is 180, plus setup 0.
        Assert.Equal(180f, turned.bones[0].rotation, 3);
    }

    [Fact]
    public void ScaleTimelineScalesTheBoneBeforeBetweenAndAfterKeys()
    {
        var timeline = new ScaleTimeline(2);
        timeline.SetFrame(0, 0, 1, 1);
        // Keys (1,1) at time 0 and (3,2) at time 2. The bone's setup scale is (2,1).
        timeline.SetFrame(1, 2, 3, 2);
        Skeleton skeleton = OneBone(0, 2, 1);
        Bone bone = skeleton.bones[0];

        // At time 1 the scale is halfway, (2, 1.5). Multiplied by the setup (2,1) it gives (4,
        // 1.5).
        timeline.Apply(skeleton, 0, 1f, null, 1);
        Assert.Equal(4f, bone.scaleX, 3);
        Assert.Equal(1.5f, bone.scaleY, 3);

        // Past the last key the target is (3,2) × (2,1) = (6,2). Alpha 0.5 from (4, 1.5) gives (5,
        // 1.75).
        timeline.Apply(skeleton, 0, 5f, null, 0.5f);
        Assert.Equal(5f, bone.scaleX, 3);
        Assert.Equal(1.75f, bone.scaleY, 3);

        var late = new ScaleTimeline(1);
        late.SetFrame(0, 1, 2, 2);
        Skeleton untouched = OneBone(0, 1, 1);
        // At 0.5 the only key, at time 1, is still ahead, so the bone keeps its scale.
        late.Apply(untouched, 0, 0.5f, null, 1);
        Assert.Equal(1f, untouched.bones[0].scaleX);
    }
}
