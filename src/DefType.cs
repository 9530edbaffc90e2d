// Enums of the block game: what a cell holds, the two cascade steps and the touch state.
// A namespace, not a class, because BlockChecker and PP_GamePuddingSetter import it with "using DefType;".
namespace DefType
{
	/// <summary>
	/// Colour or kind of a block. The numbers are the cell codes of a stage's cube_map_image and
	/// cubeImage: NetworkDataChecker reads 1, 2, 3, 4, 16 and 17 as the six colours and casts the
	/// codes to and from int. The other kinds follow in the order Block.SetBlockImgPos lists them.
	/// </summary>
	public enum BlockColor
	{
		NoBlock = 0,
		BlueBlock = 1,
		GreenBlock = 2,
		RedBlock = 3,
		YellowBlock = 4,
		Obstacle = 5,
		IceBlock = 6,
		ButterImageCube = 7,
		Stone = 8,
		Bomb = 9,
		RipCover = 10,
		TP_Material = 11,
		Pollution = 12,
		PinkBlock = 16,
		SkyBlock = 17,
		TP_Random = 18,
	}

	/// <summary>
	/// Cover of a block: Ripped and Pollution take hits before the block clears (see BlockDestroyer).
	/// </summary>
	public enum BlockType
	{
		NoBlock = 0,
		Basic,
		Ice,
		Stone,
		Bomb,
		Ripped,
		TP_Material,
		Pollution,
	}

	/// <summary>
	/// Which cascade step the running block tweens belong to (Block.TweenComplete).
	/// </summary>
	public enum TweenType
	{
		DownMove,
		LeftMove,
	}

	/// <summary>
	/// Touch state of the board, GamePlayDatas.TouchType. Normal: taps go to the blocks.
	/// </summary>
	public enum TP_TouchType
	{
		Normal,
	}

	/// <summary>
	/// Older names of the TP_TouchType states, still compared with GamePlayDatas.TouchType by
	/// Block.ClickBlock (None) and PP_Pudding.ClickBlock (Piece): both name the Normal state in
	/// which a tap reaches a block.
	/// </summary>
	public static class TouchType
	{
		public const TP_TouchType None = TP_TouchType.Normal;
		public const TP_TouchType Piece = TP_TouchType.Normal;
	}
}
