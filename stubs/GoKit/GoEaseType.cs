// Stands in for GoKit (outside code): the ease curves the game picks (functions in GoTweenUtils).
public enum GoEaseType
{
    Linear,
    SineIn,
    SineOut,
    SineInOut,
    QuadOut,
    ExpoIn,
    ExpoOut,
    ExpoInOut,
    ElasticOut,
    BackOut
}
