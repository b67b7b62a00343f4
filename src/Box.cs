/// <summary>
/// Pairs rewards with the requirements that unlock them; omitting the key means no requirements.
/// </summary>
public struct Box {
	public Requirements key;
	public Rewards contents;

	public Box(Rewards contents) {
		key = Requirements.none;
		this.contents = contents;
	}
	public Box(Requirements key, Rewards contents) {
		this.key = key;
		this.contents = contents;
	}
}
