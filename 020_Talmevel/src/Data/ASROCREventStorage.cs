/*
 * Storage targets for ASR and OCR events, with text supplied through EnumDescription. Values are
 * implicit, 0 to 2, so their order matters.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum ASROCREventStorage
    {
        [EnumDescription("ASR and OCR events are stored in the database")]
        DatabaseOnly,
        [EnumDescription("ASR and OCR events are stored both in the database and in the content store.")]
        DualStorage,
        [EnumDescription("ASR and OCR events are stored in the content store")]
        ContentStoreOnly
    }
}
