namespace SlugChess.Models
{
    public class MatchModel
    {
    }
}
