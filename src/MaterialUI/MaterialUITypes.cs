/*
 * Three small interfaces, for holders of an option list, creators of ripples and validators of an
 * input field's text, plus an enum choosing sprite or vector image.
 */
namespace MaterialUI
{
    public interface IOptionDataListContainer
    {
        OptionDataList optionDataList { get; set; }
    }

    public interface IRippleCreator
    {
        void OnCreateRipple();
        void OnDestroyRipple();
        RippleData rippleData { get; }
    }

    public interface ITextValidator
    {
        void Init(MaterialInputField materialInputField);
        bool IsTextValid();
    }

    public enum ImageDataType
    {
        Sprite = 0,
        VectorImage = 1,
    }
}
