namespace DraraTra
{
	/// <summary>
	/// A request to move to another GameState; NewGame marks the start of a new game.
	/// </summary>
	public class RRStateAction
	{
		private GameState nextGameState;
		private bool newGame;

		public RRStateAction(GameState _nextGameState, bool _newGame)
		{
			nextGameState = _nextGameState;
			newGame = _newGame;
		}

		public RRStateAction(GameState _nextGameState, RRData _rrData)
		{
			nextGameState = _nextGameState;
		}

		public GameState NextGameState
		{
			get { return nextGameState; }
		}

		public bool NewGame
		{
			get { return newGame; }
		}
	}
}
