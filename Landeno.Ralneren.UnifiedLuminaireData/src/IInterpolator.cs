/*
 * Maps a pair of doubles to one double through Interpolate.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IInterpolator
{
  double Interpolate(double x, double y);
}
