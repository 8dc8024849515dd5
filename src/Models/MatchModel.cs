using ChessCom;

namespace SlugChess.Models
{
    // A match that has started, played by its rules.
    public class MatchModel
    {
        public MatchRules Rules { get; }

        public MatchModel(MatchRules rules)
        {
            Rules = rules;
        }
    }
}
