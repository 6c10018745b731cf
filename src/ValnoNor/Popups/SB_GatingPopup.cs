using UnityEngine;
using UnityEngine.UI;
using ValnoNor.Base;
using ValnoNor.Controls;
using ValnoNor.Utils;

namespace ValnoNor.Popups {
	/// <summary>
	/// Parents' gate: a sum the adult answers with the number buttons. The sum holder has
	/// question/num1, question/num2, question/answer (Text) and try_again (Text); the numbers holder
	/// has numbers/number_0_btn .. number_9_btn. A right answer reports OPTION_GATING_SUCCESS and
	/// closes; each wrong one brings a new sum, and MAX_TRIES wrong ones close the gate.
	/// </summary>
	public class SB_GatingPopup : SB_BasePopup {
		public const string OPTION_GATING_SUCCESS = "gatingSuccess";
		private const string NUMBER_BTN_PREFIX = "number_";

		protected Transform _sumTransformHolder;
		protected Transform _numbersTransformHolder;

		protected int _operation;
		protected int _sum;
		protected int _num1;
		protected int _num2;

		protected Text _num1Text;
		protected Text _num2Text;
		protected Text _inputSumText;
		private Text _tryAgainText;

		protected int _numTries;

		/// <summary>
		/// Subclasses set the holders before calling this; unset holders default to "panel".
		/// The fields are found and the first sum made here, before Init runs.
		/// </summary>
		protected override void Start() {
			if( _sumTransformHolder == null ) {
				_sumTransformHolder = transform.Find( "panel" );
			}
			if( _numbersTransformHolder == null ) {
				_numbersTransformHolder = transform.Find( "panel" );
			}

			FindTextFields();
			CreateSum();

			base.Start();
		}

		/// <summary>
		/// Caches the sum labels and writes each number button's digit on its label.
		/// </summary>
		protected virtual void FindTextFields() {
			_num1Text = _sumTransformHolder.Find( "question/num1" ).GetComponent<Text>();
			_num2Text = _sumTransformHolder.Find( "question/num2" ).GetComponent<Text>();
			_inputSumText = _sumTransformHolder.Find( "question/answer" ).GetComponent<Text>();

			_tryAgainText = _sumTransformHolder.Find( "try_again" ).GetComponent<Text>();
			_tryAgainText.text = SB_Utils.SanitizeString( SB_Utils.GetNodeValueFromConfigXML( "config/copy/gating_popup/step2/text", "try_again", "id" ) );
			_tryAgainText.gameObject.SetActive( false );

			for( int i = 0; i < 10; i++ ) {
				NumberButton( i ).label = i.ToString();
			}
		}

		private SB_Button NumberButton( int digit ) {
			return _numbersTransformHolder.Find( "numbers/" + NUMBER_BTN_PREFIX + digit + "_btn" ).GetComponent<SB_Button>();
		}

		/// <summary>
		/// The sum, the digits typed and the check of the answer are the game's own gate's.
		/// </summary>
		protected virtual void CreateSum() {
		}

		protected virtual void numberChosen( string num ) {
		}

		protected virtual void ValidateSum() {
		}

		/// <summary>
		/// Sets the local position of every number button's label.
		/// </summary>
		protected virtual void PositionLabels( Vector3 offset ) {
			for( int i = 0; i < 10; i++ ) {
				Transform label = NumberButton( i ).transform.Find( "label" );
				if( label != null ) {
					label.localPosition = offset;
				}
			}
		}

		/// <summary>
		/// The success option goes out before the outro, while the popup and its vo are still
		/// current; a failure shows the try-again message until the next digit.
		/// </summary>
		protected void Success( bool ok ) {
			if( ok ) {
				LogPopupEvent( OPTION_GATING_SUCCESS );
				OptionChosen( OPTION_GATING_SUCCESS );
				PlayOutro( "Outro" );
			} else {
				log( "wrong answer, tries: " + _numTries );
				_tryAgainText.gameObject.SetActive( true );
			}
		}

		protected override void OnBtnHandler( SB_Button btn, string eventType ) {
			base.OnBtnHandler( btn, eventType );

			if( eventType == SB_Button.MOUSE_UP && btn.name.StartsWith( NUMBER_BTN_PREFIX ) ) {
				_tryAgainText.gameObject.SetActive( false );
				numberChosen( btn.name.Substring( NUMBER_BTN_PREFIX.Length, 1 ) );
			}
		}

		protected override void OnDestroy() {
			_sumTransformHolder = null;
			_numbersTransformHolder = null;
			_num1Text = null;
			_num2Text = null;
			_inputSumText = null;
			_tryAgainText = null;

			base.OnDestroy();
		}
	}
}
