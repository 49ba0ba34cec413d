// Stand-in for LitJson.JsonOptions (the game's LitJson fork): chooses whether type hints are written and read.
namespace LitJson
{
    public enum JsonOptions
    {
        None,
        UseTypeHinting
    }
}
