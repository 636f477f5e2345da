/// <summary>
/// The fight's finish stars, set and shown at once.
/// </summary>
public class FinishStarCup : StarBoard
{
    public void SetStars(int stars)
    {
        starsForShow = stars;
        ShowStars();
    }
}
