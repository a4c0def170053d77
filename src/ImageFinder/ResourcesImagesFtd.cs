/*
 * Fills the built-in art catalogue when it is constructed. Each trainer image gets its own tag,
 * and numbered artwork is grouped under the shared tags "background" and "loadingscreen". Callers
 * look these up with a '#'-prefixed tag such as "#background". FindTag strips the '#' and passes
 * the tag through HashChanger before it searches these keys.
 */
namespace SeltaVel.Core.ImageFinder
{
    public class ResourcesImagesFtd : ResourcesImages
    {
        public ResourcesImagesFtd()
        {
            // The first argument is a Resources path and the rest are tags; AddItem strips the '#'
            // from "#JustABlock", so the key is stored as "JustABlock".
            Add("R_Art/#JustABlock", "#JustABlock");
            Add("R_Art/#JetTrainer", "#JetTrainer");
            Add("R_Art/#PropTrainer", "#PropTrainer");
            Add("R_Art/#ShipTrainer", "#ShipTrainer");
            Add("R_Art/#SubTrainer", "#SubTrainer");
            Add("R_Art/#HeliTrainer", "#HeliTrainer");
            Add("R_Art/#BlimpTrainer", "#BlimpTrainer");
            Add("R_Art/#HydrofoilTrainer", "#HydrofoilTrainer");
            Add("R_Art/#TankTrainer", "#TankTrainer");
            Add("R_Art/#SpySatTrainer", "#SpySatTrainer");

            // These seven entries and the 33 drawing entries below place 40 images under
            // "background" in this source; ImageFinder picks one of all the matches.
            Add("R_Art/1", "background");
            Add("R_Art/2", "background");
            Add("R_Art/3", "background");
            Add("R_Art/4", "background");
            // This image is also the only entry under "sinnersluck" in this source.
            Add("R_Art/5", "background", "sinnersluck");
            Add("R_Art/6", "background");
            Add("R_Art/7", "background");
            // Every entry from here to the end is also tagged "loadingscreen", so all 33 loading
            // screens are also backgrounds.
            Add("R_Art/dwg_1", "loadingscreen", "background");
            Add("R_Art/dwg_2", "loadingscreen", "background");
            Add("R_Art/dwg_3", "loadingscreen", "background");
            Add("R_Art/dwg_4", "loadingscreen", "background");
            Add("R_Art/dwg_5", "loadingscreen", "background");
            Add("R_Art/dwg_6", "loadingscreen", "background");
            Add("R_Art/dwg_7", "loadingscreen", "background");
            Add("R_Art/gt_1", "loadingscreen", "background");
            Add("R_Art/gt_2", "loadingscreen", "background");
            Add("R_Art/gt_3", "loadingscreen", "background");
            Add("R_Art/lh_1", "loadingscreen", "background");
            Add("R_Art/lh_2", "loadingscreen", "background");
            Add("R_Art/lh_3", "loadingscreen", "background");
            Add("R_Art/ow_1", "loadingscreen", "background");
            Add("R_Art/ow_2", "loadingscreen", "background");
            Add("R_Art/ow_3", "loadingscreen", "background");
            Add("R_Art/ow_4", "loadingscreen", "background");
            Add("R_Art/ow_5", "loadingscreen", "background");
            Add("R_Art/ow_6", "loadingscreen", "background");
            Add("R_Art/sd_1", "loadingscreen", "background");
            Add("R_Art/sd_2", "loadingscreen", "background");
            Add("R_Art/sd_3", "loadingscreen", "background");
            Add("R_Art/ss_1", "loadingscreen", "background");
            Add("R_Art/ss_2", "loadingscreen", "background");
            Add("R_Art/ss_3", "loadingscreen", "background");
            Add("R_Art/tg_1", "loadingscreen", "background");
            Add("R_Art/tg_2", "loadingscreen", "background");
            Add("R_Art/tg_3", "loadingscreen", "background");
            Add("R_Art/tg_4", "loadingscreen", "background");
            Add("R_Art/tg_5", "loadingscreen", "background");
            Add("R_Art/wf_1", "loadingscreen", "background");
            Add("R_Art/wf_2", "loadingscreen", "background");
            Add("R_Art/wf_3", "loadingscreen", "background");
        }
    }
}
