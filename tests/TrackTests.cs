/*
 * These tests let Precalculate build its track and check how the pieces chain, the seed string,
 * typed and saved seeds, and the room count. GeneratedSeed is the signal that a build is done; a
 * false value after LoadString or Shift+R shows that a rebuild began.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrackTests : SceneTest
{
    [Fact]
    public void TrackGrowsPieceByPieceToAFinishAndShowsItsSeed()
    {
        FramesUntil(() => Generation.GeneratedSeed);
        Scene.Frame();
        ObjectID[] track = Generation.SpawnedRoomIds;
        // A track holds MaxRooms pieces plus two more: the starting line first and an F piece
        // last.
        Assert.Equal(Generation.MaxRooms + 2, track.Length);
        Assert.Equal("StartingLine", track[0].name);
        for (int i = 1; i < track.Length; i++)
        {
            Assert.Equal("RoomParent", track[i].transform.parent.name);
            // Each piece sits exactly on the SnapPoint of the piece before it.
            Assert.True(track[i].transform.position == track[i - 1].transform.Find("SnapPoint").position);
        }
        Assert.Equal("F", track.Last().GOID);
        string seed = string.Join(" ", track.Select(id => id.GOID));
        Assert.Equal(seed, Generation.GenSeedResults.text);
        string turns = string.Concat(seed.Where(piece => piece == 'L' || piece == 'R'));
        // Taking only the turns, no turn follows another in the same direction, even with straight
        // pieces between them.
        Assert.DoesNotContain("LL", turns);
        Assert.DoesNotContain("RR", turns);
        // A B piece is only ever followed by H or F.
        Assert.DoesNotMatch("B (?![HF])", seed);
    }

    [Fact]
    public void CreateFromSeedRebuildsATypedSeedThatUsesEveryPiece()
    {
        FramesUntil(() => Generation.GeneratedSeed);
        Find<InputField>("seed").text = "S A B H L R A F";
        Scene.Frame();
        Generation.CreateFromSeed();
        FramesUntil(() => Generation.GeneratedSeed);
        Assert.Equal("S A B H L R A F", Generation.Seed);
    }

    [Fact]
    public void SavedSeedLoadsInTheNextRunAndRebuildsTheSameTrack()
    {
        FramesUntil(() => Generation.GeneratedSeed);
        string seed = Generation.Seed;
        Generation.SaveString();
        // The rebuild keeps the PlayerPrefs file that the constructor chose, so the seed saved
        // above is what LoadString reads.
        Scene.Reset();
        CityScene.Build();
        FramesUntil(() => Generation.GeneratedSeed);
        Generation.LoadString();
        Assert.Equal(seed, Find<InputField>("seed").text);
        // LoadString starts a rebuild: the flag drops, then rises again when the same seed is
        // rebuilt.
        FramesUntil(() => !Generation.GeneratedSeed);
        FramesUntil(() => Generation.GeneratedSeed);
        Assert.Equal(seed, Generation.Seed);
    }

    [Fact]
    public void LoadStringWithNothingSavedSaysSo()
    {
        Generation.LoadString();
        Assert.Equal("No seed has been saved", Find<InputField>("seed").text);
    }

    [Fact]
    public void SetMaxRoomsTakesOnlyANumberAndShiftRGrowsATrackOfThatSize()
    {
        FramesUntil(() => Generation.GeneratedSeed);
        InputField rooms = Find<InputField>("rooms");
        rooms.text = "abc";
        Generation.SetMaxRooms();
        // Text that is not a number leaves MaxRooms at 50.
        Assert.Equal(50, Generation.MaxRooms);
        rooms.text = "7";
        Generation.SetMaxRooms();
        Scene.Frame("left shift", "r");
        Assert.False(Generation.GeneratedSeed);
        FramesUntil(() => Generation.GeneratedSeed);
        // Seven rooms plus the start and finish pieces give 9.
        Assert.Equal(9, Generation.SpawnedRoomIds.Length);
    }
}
