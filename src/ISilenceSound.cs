/// <summary>
/// Contract for sound sources that take a volume and a pitch to apply.
/// </summary>
public interface ISilenceSound {

	void NoiseSuppression(float volume,float pitch);

}
