// UI parts that pages share; the daily challenge's panel and shop item name it and reach nothing
// in it yet.
namespace Sydelio.UIComponent
{
}
