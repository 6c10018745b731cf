/*
 * Runs a two-stage grown-up gate: an optional warning stage (step1), then an arithmetic stage
 * (step2) where the player types the answer to a random division or multiplication. Start picks
 * the first stage from vo.data and a PlayerPrefs flag. CreateSum sets _num1, _num2 and _sum and
 * shows the matching operator. Digits reach _inputSumText through numberChosen and DoDelete, and
 * the tick button runs ValidateSum, which closes the popup with OPTION_CLOSE once _numTries
 * reaches 3.
 */
using UnityEngine;
using System.Collections;
using ValnoNor.UI;
using ValnoNor.Controls;
using ValnoNor.Base;
using ValnoNor.Popups;
using ValnoNor.Utils;

public class MelmeVioGatingPopup : SB_GatingPopup
{
	/// <summary>
	/// PlayerPrefs key: 1, which is also the default when unset, shows the warning stage; the step1
	/// tick button writes 0 so later openings skip it.
	/// </summary>
	public static string KEY_SHOW_WARNING = "Gating_ShowWarning";
	private const int OP_DIVIDE = 0;
	private const int OP_MULTIPLY = 1;
	
	private UnityEngine.UI.Text _step1Text;
	private UnityEngine.UI.Text _step2Text;

	/// <summary>
	/// False when vo.data is the string "ParentsArea"; the warning stage is then skipped and step2
	/// shows the body_parents text.
	/// </summary>
	private bool _showShopGate = true;
	
	public MelmeVioGatingPopup() {}
	
	protected override void Start() {
		if( vo.data != null ) {
			string dataStr = vo.data as string;
			if(dataStr == "ParentsArea"){
				_showShopGate = false;
			}
		}
		
		_sumTransformHolder = transform.Find( "panel/step2" );
		_numbersTransformHolder = transform.Find( "panel/step2" );
		
		
		base.Start();			
		
		if(!_showShopGate){
			ShowStep( 2 );
		}else{
			if( ShowWarning() ) {
				ShowStep( 1 );
			} else {
				ShowStep( 2 );
			}
		}
	}
	
	protected override void FindTextFields() {
		
		base.FindTextFields();
		
		// find text fields in child transforms
		_step1Text = transform.Find( "panel/step1/text/body" ).GetComponent<UnityEngine.UI.Text>();
		_step1Text.text = SB_Utils.SanitizeString( SB_Utils.GetNodeValueFromConfigXML( "config/copy/gating_popup/step1/text", "body", "id" ) );
		
		_step2Text = transform.Find( "panel/step2/text/body" ).GetComponent<UnityEngine.UI.Text>();

		if(_showShopGate){
			_step2Text.text = SB_Utils.SanitizeString( SB_Utils.GetNodeValueFromConfigXML( "config/copy/gating_popup/step2/text", "body", "id" ) );
		}else{
			_step2Text.text = SB_Utils.SanitizeString( SB_Utils.GetNodeValueFromConfigXML( "config/copy/gating_popup/step2/text", "body_parents", "id" ) );
		}
		
	}
	
	protected override void Init() {
		
		base.Init();
		
		PositionLabels(  new Vector3( 0f, -2f, 1f ) );
		
	}
	
	private void ShowStep ( int step ) {
		transform.Find( "panel/step1" ).gameObject.SetActive( false );
		transform.Find( "panel/step2" ).gameObject.SetActive( false );
		
		transform.Find( "panel/step" + step ).gameObject.SetActive( true );
	}
	
	private void ShowOperator ( int operation ) {
		transform.Find( "panel/step2/question/operator/divide" ).gameObject.SetActive( false );
		transform.Find( "panel/step2/question/operator/multiply" ).gameObject.SetActive( false );
		
		string operatorName = "divide";
		if ( operation == OP_MULTIPLY ) {
			operatorName = "multiply";
		}
		
		transform.Find( "panel/step2/question/operator/" + operatorName ).gameObject.SetActive( true );
	}
	
	override protected void CreateSum() {
		// Random.Range with ints excludes the upper bound, so OP_MULTIPLY+1 yields 0 or 1, each
		// operation equally likely.
		_operation = UnityEngine.Random.Range(OP_DIVIDE,OP_MULTIPLY+1);
		
		if(_operation == OP_DIVIDE){
			ShowOperator( OP_DIVIDE );
			
			ArrayList possibleSums = new ArrayList();
			possibleSums.Add( 3 );
			possibleSums.Add( 4 );
			possibleSums.Add( 6 );
			
			// choose one of the sums
			int pos = UnityEngine.Random.Range( 0, possibleSums.Count );
			_sum = (int)possibleSums[pos];
			
			// Range(3,5) gives 3 or 4, and the dividend is built from the answer so the division
			// is exact: _sum 4 and _num2 3 give 12 / 3 = 4.
			_num2 = UnityEngine.Random.Range( 3,5 );
			_num1 = _num2 * _sum;
			
			print( _num1 + " / " + _num2 + " = " + _sum );
			
			_num1Text.text = _num1.ToString();
			_num2Text.text = _num2.ToString();
		} else {
			ShowOperator( OP_MULTIPLY );
			// Each factor is 3 to 5, so _sum ranges from 9 to 25 and fits in the two digits
			// numberChosen allows.
			_num1 = UnityEngine.Random.Range( 3,6 );
			_num2 = UnityEngine.Random.Range( 3,6 );
			_sum = _num1 * _num2;
			
			_num1Text.text = _num1.ToString();
			_num2Text.text = _num2.ToString();
		}
		
		// The "?" placeholder marks an empty answer; numberChosen clears it on the first digit and
		// ValidateSum ignores it.
		_inputSumText.text = "?";
	}
	
	override protected void numberChosen ( string num ) {		
		if ( _inputSumText.text.IndexOf("?") > -1 ){
			_inputSumText.text = string.Empty;
		}
		
		// Input is capped at two characters, enough for the largest answer of 25.
		if( _inputSumText.text.Length < 2) {
			_inputSumText.text += num;
		}
	}
	
	override protected void ValidateSum () {
		if ( _inputSumText.text.Length < 1 || _inputSumText.text == "?" ){
			return;
		}
		
		// A wrong answer counts toward _numTries. On reaching 3 the popup reports OPTION_CLOSE and
		// plays the outro; otherwise a fresh question replaces the old one before Success(false).
		if  (int.Parse(_inputSumText.text) == _sum){
			Success( true );
		}else {
			_numTries++;
			
			if( _numTries >= 3 ) {
				OptionChosen( OPTION_CLOSE );
				PlayOutro( "Outro" );
				return;
			}
			
			CreateSum();
			Success( false );
		}
	}
	
	private void DoDelete() {
		
		if ( _inputSumText.text.Length > 0 ) {
			_inputSumText.text = _inputSumText.text.Substring( 0, _inputSumText.text.Length - 1 );
		}
		
		// Deleting the last digit restores the placeholder, so the field never stays empty.
		if ( _inputSumText.text.Length == 0 ) {
			_inputSumText.text = "?";
		}
	}
	
	override protected void OnBtnHandler( SB_Button btn, string eventType ) {
		base.OnBtnHandler( btn, eventType );
		
		if( eventType == SB_Button.MOUSE_UP ) {
			switch( btn.name ) {
				
				case "step1_tick_btn":
					PlayerPrefs.SetInt( KEY_SHOW_WARNING, 0 );
					ShowStep( 2 );
				break;
				
				// gating btns
				case "tick_btn":
					ValidateSum();
					break;
				case "delete_btn":
					DoDelete();
					break;
			}
		}
	}
	
	// have user chosen show the warning
	private bool ShowWarning() {
		
		int val = PlayerPrefs.GetInt( KEY_SHOW_WARNING, 1 );
		if ( val == 1 ) {
			return true;
		}
		return false;
		
	}
	
	protected override void OnDestroy() {
		

		_step1Text = null;
		_step2Text = null;
		
		base.OnDestroy();
	}
}
