namespace DraraTra
{
	/// <summary>
	/// What to do with the sound of one AudioSourceType; a negative value means the AudioElement's
	/// own volume or fade time.
	/// </summary>
	public class RRAudioAction
	{
		private AudioActionType actionType;
		private AudioSourceType sourceType;
		private float value;

		public RRAudioAction(AudioActionType _actionType, AudioSourceType _sourceType, float _value)
		{
			actionType = _actionType;
			sourceType = _sourceType;
			value = _value;
		}

		public AudioActionType ActionType
		{
			get { return actionType; }
		}

		public AudioSourceType SourceType
		{
			get { return sourceType; }
		}

		public float Value
		{
			get { return value; }
		}
	}
}
